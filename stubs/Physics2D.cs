// Stand-in for Unity's 2D physics. Nothing is simulated: the host places objects and sends contacts.
using System;
using System.Linq;

namespace UnityEngine;

public enum ForceMode2D
{
    Force,
    Impulse
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1;

    // Mass 1: an impulse adds to velocity, a force adds force x deltaTime.
    public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
    {
        float scale = mode == ForceMode2D.Impulse ? 1 : Time.deltaTime;
        velocity = new Vector2(velocity.x + force.x * scale, velocity.y + force.y * scale);
    }
}

// A box of size, centred on its transform.
public class Collider2D : Component
{
    public Vector2 size = new Vector2(1, 1);
}

public class Collision2D
{
    public Collider2D collider { get; }
    public GameObject gameObject => collider.gameObject;

    // Stand-in only: the host's contact with the other collider.
    public Collision2D(Collider2D collider) => this.collider = collider;
}

public struct RaycastHit2D
{
    public Collider2D collider;

    public static implicit operator bool(RaycastHit2D hit) => hit.collider;
}

public static class Physics2D
{
    // The nearest box on an active object that the ray meets within distance, triggers too; a ray
    // that starts inside a box hits it.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
    {
        float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
        var hit = new RaycastHit2D();
        foreach (var collider in GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<Collider2D>()))
        {
            Vector3 centre = collider.transform.position;
            float enter = 0;
            float exit = distance;
            if (Slab(origin.x, direction.x / length, centre.x, collider.size.x / 2, ref enter, ref exit)
                && Slab(origin.y, direction.y / length, centre.y, collider.size.y / 2, ref enter, ref exit))
            {
                distance = enter;
                hit.collider = collider;
            }
        }
        return hit;
    }

    // Narrows [enter, exit] to where the ray is between the box's sides on one axis.
    static bool Slab(float origin, float direction, float centre, float half, ref float enter, ref float exit)
    {
        if (direction == 0)
        {
            return Math.Abs(origin - centre) <= half;
        }
        float near = (centre - half - origin) / direction;
        float far = (centre + half - origin) / direction;
        enter = Math.Max(enter, Math.Min(near, far));
        exit = Math.Min(exit, Math.Max(near, far));
        return enter <= exit;
    }
}

// Unit cells: a position's cell is its floor, and a cell's world position its corner.
public class GridLayout : Component
{
    public Vector3Int WorldToCell(Vector3 position) => new Vector3Int((int)Math.Floor(position.x), (int)Math.Floor(position.y), (int)Math.Floor(position.z));

    public Vector3 CellToWorld(Vector3Int cell) => new Vector3(cell.x, cell.y, cell.z);
}
