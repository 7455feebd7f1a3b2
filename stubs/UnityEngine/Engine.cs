// Stand-in for the Unity engine, not Unity itself: objects, components, messages sent by name, coroutines,
// a player loop that the host steps frame by frame, and a plain 2D box physics. No drawing, no sound output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    /// <summary>
    /// Unlike Unity, which destroys at the end of the frame, the object stops getting messages and
    /// stops being found at once; it leaves the scene list at the end of PlayerLoop.Step.
    /// </summary>
    public static void Destroy(GameObject obj) => obj.destroyed = true;

    // A new scene object with copies of the prefab's components and field values, woken at once.
    public static GameObject Instantiate(GameObject original)
    {
        var copy = new GameObject(original.name) { tag = original.tag };
        copy.components.Clear();
        foreach (var component in original.components)
        {
            // A shallow copy: a field of the clone that refers to a component of the prefab still
            // refers to the prefab's component, where Unity would point it at the copy's own.
            var clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        copy.Send("Awake");
        return copy;
    }

    public static T[] FindObjectsOfType<T>() where T : Component =>
        GameObject.scene.Where(g => g.live).SelectMany(g => g.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    internal static readonly List<GameObject> scene = new();
    internal readonly List<Component> components = new();
    internal bool destroyed;
    readonly bool asset;
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;

    // An asset (a prefab) is not part of the scene: it gets no messages and is never hit.
    public GameObject(string name, bool asset = false)
    {
        this.name = name;
        this.asset = asset;
        AddComponent<Transform>();
        if (!asset)
        {
            scene.Add(this);
        }
    }

    internal bool live => activeSelf && !destroyed && !asset;
    public Transform transform => (Transform)components[0];

    public bool CompareTag(string tag) => this.tag == tag;

    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        component.Send("Awake");
        return component;
    }

    public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(g => g.live && g.tag == tag);

    internal void Send(string message, params object[] args)
    {
        foreach (var component in components.ToList())
        {
            component.Send(message, args);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    // A message is the script's own method of that name, private or not.
    internal void Send(string message, params object[] args)
    {
        if (gameObject.live)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}

public class Transform : Component
{
    public Vector3 position;
    /// <summary>
    /// Always world up here, whatever the rotation, unlike Unity, where it follows the transform's
    /// rotation.
    /// </summary>
    public Vector3 up => Vector3.up;
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => PlayerLoop.Resume(this, routine);
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

// The host's part: each Step is one frame of frameTime seconds, or a frame too short for a physics step.
public static class PlayerLoop
{
    public const float frameTime = 0.02f;
    static int frame;
    static readonly List<(MonoBehaviour owner, IEnumerator routine, float wake)> routines = new();

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            routines.Add((owner, routine, Time.realtimeSinceStartup + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
        }
    }

    public static void Step(bool fixedStep = true)
    {
        Time.realtimeSinceStartup = (fixedStep ? ++frame : frame) * frameTime;
        var objects = GameObject.scene.ToList();
        foreach (var behaviour in objects.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => !b.started).ToList())
        {
            behaviour.started = behaviour.gameObject.live;
            behaviour.Send("Start");
        }
        if (fixedStep)
        {
            objects.ForEach(g => g.Send("FixedUpdate"));
            Physics2D.Simulate(objects.Where(g => g.live).ToList());
        }
        objects.ForEach(g => g.Send("Update"));
        foreach (var routine in routines.ToList())
        {
            bool live = routine.owner.gameObject.live;
            if (!live || Time.realtimeSinceStartup >= routine.wake)
            {
                routines.Remove(routine);
                if (live)
                {
                    Resume(routine.owner, routine.routine);
                }
            }
        }
        GameObject.scene.RemoveAll(g => g.destroyed);
        Input.buttonsDown.Clear();
    }

    public static void Run(float seconds)
    {
        for (int i = (int)Math.Round(seconds / frameTime); i > 0; i--)
        {
            Step();
        }
    }
}

public class Rigidbody2D : Component
{
    public float gravityScale = 1;
    public Vector3 velocity;

    // A force applied over one physics step, on a mass of 1.
    public void AddForce(Vector3 force) => velocity += force * PlayerLoop.frameTime;
}

public class Collider2D : Component
{
    public Vector3 size = new(1, 1, 0);
    public bool isTrigger;
}

public class Collision2D
{
    public GameObject gameObject;
}

static class Physics2D
{
    static HashSet<(Collider2D, Collider2D)> contacts = new();

    internal static void Simulate(List<GameObject> objects)
    {
        foreach (var body in objects.Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null))
        {
            body.velocity.y -= 9.81f * body.gravityScale * PlayerLoop.frameTime;
            body.transform.position += body.velocity * PlayerLoop.frameTime;
        }
        var boxes = objects.Select(g => g.GetComponent<Collider2D>()).Where(c => c != null).ToList();
        var touching = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < boxes.Count; i++)
        {
            for (int j = i + 1; j < boxes.Count; j++)
            {
                Collider2D a = boxes[i], b = boxes[j];
                var bodyA = a.GetComponent<Rigidbody2D>();
                var bodyB = b.GetComponent<Rigidbody2D>();
                if (bodyA == null && bodyB == null || !Touch(a, b))
                {
                    continue;
                }
                touching.Add((a, b));
                bool trigger = a.isTrigger || b.isTrigger;
                if (!trigger)
                {
                    Rest(a, bodyA, b);
                    Rest(b, bodyB, a);
                }
                if (!contacts.Contains((a, b)))
                {
                    string message = trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D";
                    a.gameObject.Send(message, trigger ? b : new Collision2D { gameObject = b.gameObject });
                    b.gameObject.Send(message, trigger ? a : new Collision2D { gameObject = a.gameObject });
                }
            }
        }
        contacts = touching;
    }

    // Boxes that overlap or touch, within a small skin.
    static bool Touch(Collider2D a, Collider2D b)
    {
        Vector3 p = a.transform.position, q = b.transform.position;
        return Math.Abs(p.x - q.x) <= (a.size.x + b.size.x) / 2 + 0.01f && Math.Abs(p.y - q.y) <= (a.size.y + b.size.y) / 2 + 0.01f;
    }

    // A falling body comes to rest on top of the other box.
    static void Rest(Collider2D a, Rigidbody2D body, Collider2D b)
    {
        Vector3 p = a.transform.position, q = b.transform.position;
        if (body != null && body.velocity.y <= 0 && p.y > q.y)
        {
            a.transform.position = new Vector3(p.x, q.y + (a.size.y + b.size.y) / 2, p.z);
            body.velocity.y = 0;
        }
    }
}
