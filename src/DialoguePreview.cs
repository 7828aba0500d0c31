/*
 * Types out the UI Text's starting string character by character at cps per second; a click adds
 * 100 characters at once, and once everything is shown the play button appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialoguePreview : MonoBehaviour
{
    public Text t;
    public string tmpTxt;
    public float cps;
    public float timer;

    public GameObject playBtn;

    private void Start()
    {
        Time.timeScale = 1;
        tmpTxt = t.text;
        playBtn.SetActive(false);
    }

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            timer += 100 ;
        }
        timer += Time.deltaTime * cps;



        // timer counts characters shown, and the cast truncates, so 2.7 shows two.
        if (timer < tmpTxt.Length)
        {
            t.text = tmpTxt.Substring(0, (int)timer);
        }
        else {
            t.text = tmpTxt;
            this.enabled = false;

            playBtn.SetActive(true);
        }
    }
}
