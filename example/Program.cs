/*
 * Drives the example game through a fixed script and prints a state line after each step. It
 * registers the scene hook, loads the Intro and clicks through the dialogue, then loads the Level,
 * where the player runs, jumps and climbs, the guard patrols and sees the player, and the game
 * pauses, restarts, reaches the exit and quits. Each step sets input or places objects, runs the
 * frame loop for a span of seconds, then prints. Objects are found by tag again for each print,
 * because loading or restarting a scene replaces them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using static Scenes;

// Plays the Intro and a short run of the Level, printing what the scripts did.
const float frame = Engine.frameLength;
Scenes.Register();
Application.quitting += () => System.Console.WriteLine("QuitApp: the application quits");
SceneManager.LoadScene("Intro");
// Looked up once, while the Intro's objects exist; Intro reads it only before LoadLevel clears the
// scene.
var preview = Find<DialoguePreview>("Dialogue");
Engine.Run(0.5f);
Intro("0.5 s");
// A press lasts for the next frame only, so the click is seen by the single frame run after it.
Input.Press("mouse 0");
Engine.Run(frame);
Intro("A click");
Engine.Run(2);
Intro("2 s on");
// Index 1 in the build list that Register sets is the Level.
Manager().LoadLevel(1);
Show(frame, "Play: Level starts");
Show(2.1f, "2.1 s later");
Hold("Horizontal", 1, "Run right");
Hold("Horizontal", -1, "Run left");
// An axis keeps its value until set again, so it is zeroed before the jumps.
Input.SetAxis("Horizontal", 0);
Scenes.Touch("OnCollisionEnter2D", "Ground");
Input.Press("Jump");
Show(frame, "Ground contact, jump");
Input.Press("Jump");
Show(frame, "Jump again");
Scenes.Touch("OnCollisionExit2D", "Ground");
// On the ladder, the ground probe prints the tag it meets each frame.
Scenes.Place("Player", 5.2f, 2.5f);
Scenes.Touch("OnTriggerEnter2D", "Ladder");
Hold("Vertical", 1, "Climb");
Hold("Vertical", 0, "Release");
Hold("Horizontal", 1, "Sideways");
Input.SetAxis("Horizontal", 0);
Scenes.Touch("OnTriggerExit2D", "Ladder");
Show(frame, "Off the ladder");
Scenes.Place("Player", 0, 1);
for (int second = 1; second <= 6; second++)
{
    Show(1, "Patrol");
}
Scenes.Place("Player", 10, 1);
// Steps one frame at a time until the guard's Enemy is disabled, at most 600 frames (10 s).
for (int step = 0; step < 600 && Find<Enemy>("Enemy").enabled; step++)
{
    Engine.Run(frame);
}
// Zero seconds rounds to zero frames, so this only prints.
Show(0, "Player at x 10, seen");
Show(1.9f, "1.9 s later");
Show(0.2f, "2.1 s later");
Manager().Pause();
Manager().Restart();
Show(frame, "Pause, Restart");
Manager().Pause();
Show(1, "Pause, 1 s");
Manager().Resume();
Show(1, "Resume, 1 s");
Scenes.Touch("OnTriggerEnter2D", "Finish");
Show(0, "Exit reached");
Show(1.9f, "1.9 s later");
Show(0.2f, "2.1 s later");
Manager().QuitApp();

void Intro(string step) => System.Console.WriteLine($"Intro, {step}: \"{preview.t.text}\", enabled {preview.enabled}, play button {preview.playBtn.activeSelf}");

static void Hold(string axis, float value, string step)
{
    Input.SetAxis(axis, value);
    Show(0.1f, step);
}

static void Show(float seconds, string step)
{
    // Seconds become round(seconds × 60) frames: Hold's 0.1 s runs 6 frames, and 0.2 s runs 12.
    Engine.Run(seconds);
    var gm = Manager();
    var body = Find<Rigidbody2D>("Player");
    var guard = Find<Enemy>("Enemy");
    System.Console.WriteLine($"{step,-21}| player v ({body.velocity.x}, {body.velocity.y}) x {body.transform.position.x} flip {Find<SpriteRenderer>("Player").flipX}"
        + $" gravity {body.gravityScale} on {Find<Player>("Player").enabled}"
        + $" | guard x {guard.transform.position.x:0.00} flip {guard.GetComponent<SpriteRenderer>().flipX} walk {guard.GetComponent<Animator>().GetBool("walking")}"
        + $" | cameras main {gm.mainCamera.activeSelf} intro {gm.introCamera.activeSelf} win {gm.winCamera.activeSelf} follow {gm.failedCamera.Follow?.gameObject.name ?? "-"}"
        + $" | screens failed {gm.failedScreen.activeSelf} win {gm.winScreen.activeSelf} | time {Time.timeScale}");
}

static GameManager Manager() => Find<GameManager>("GameManager");
