/*
 * Builds the fixed scene by hand as the editor would, recording each object made through Add in
 * order and giving it components and field values. Once the scene is built, every recorded object
 * gets Awake and afterwards Start. Objects made outside Add, such as the background prefab and the
 * cat sprites, get no messages from Send; only their parents' scripts do.
 */
using UnityEngine;
using System.Collections.Generic;

// The engine's part: the scene that the editor would load, and the messages to the scripts.
public class Scene
{
    private readonly List<GameObject> _objects = new List<GameObject>();
    public readonly GameObject Ground, Base, Podium;
    public readonly AudioPlayer Audio;
    public readonly InputManager InputManager;
    public readonly BackgroundManager Backgrounds;
    public readonly AimingArrow Arrow;
    public readonly AimingArrowGhost Ghost;
    public readonly List<CatScript> Cats = new List<CatScript>();

    public Scene()
    {
        // Adds the Tower layer only once, since the stub's layer list is static and survives
        // earlier scenes; the tests compare cat layers against NameToLayer("Tower").
        if(LayerMask.NameToLayer("Tower") < 0)
            LayerMask.Layers.Add("Tower");

        Ground = Add("Ground", "Ground");
        Base = Add("Base", "Plattform");
        Podium = Add("Podium", "Podium");
        Podium.AddComponent(typeof(Podest));
        Add("ScoreManager").AddComponent(typeof(ScoreManager));
        Audio = (AudioPlayer)Add("AudioPlayer").AddComponent(typeof(AudioPlayer));
        Audio.Clips = new AudioClip[] { new AudioClip { name = "meeow" }, new AudioClip { name = "catLanded" },
                                        new AudioClip { name = "catLandedGround" } };
        InputManager = (InputManager)Add("InputManager").AddComponent(typeof(InputManager));

        Backgrounds = (BackgroundManager)Add("BackgroundManager").AddComponent(typeof(BackgroundManager));
        Backgrounds.BackgroundHeight = 10;
        Backgrounds.BackgroundPrefab = new GameObject("Background");
        ((Renderer)Backgrounds.BackgroundPrefab.AddComponent(typeof(Renderer))).isVisible = true;

        Arrow = (AimingArrow)Add("AimingArrow").AddComponent(typeof(AimingArrow));
        Arrow.ArrowMaterial = new Material();
        Arrow.Length = 2;
        Arrow.Width = 0.5f;
        Arrow.CenterOffset = 1;
        Ghost = (AimingArrowGhost)Add("AimingArrowGhost").AddComponent(typeof(AimingArrowGhost));
        Ghost.GhostArrowMaterial = new Material();

        // Each cat gets mass 5, a collider, and a visible child Sprite whose Renderer the cat
        // script holds.
        for(int i = 0; i < 3; i++)
        {
            GameObject cat = Add("Cat", "Cat");
            ((Rigidbody2D)cat.AddComponent(typeof(Rigidbody2D))).mass = 5;
            cat.AddComponent(typeof(BoxCollider2D));
            GameObject sprite = new GameObject("Sprite");
            sprite.transform.parent = cat.transform;
            CatScript catScript = (CatScript)cat.AddComponent(typeof(CatScript));
            catScript.SpriteRenderer = (Renderer)sprite.AddComponent(typeof(Renderer));
            catScript.SpriteRenderer.isVisible = true;
            Cats.Add(catScript);
        }

        // All Awake calls finish before any Start, so singletons set in Awake can be read in
        // Start.
        Send("Awake");
        Send("Start");
    }

    private GameObject Add(string name, string tag = "Untagged")
    {
        _objects.Add(new GameObject(name) { tag = tag });
        return _objects[_objects.Count - 1];
    }

    public void Send(string message)
    {
        foreach(GameObject sceneObject in _objects)
            sceneObject.SendMessage(message);
    }

    /// <summary>
    /// Collision2D reports the nearest object up hit's parent chain that holds a Rigidbody2D, or
    /// hit itself when none does.
    /// </summary>
    public static void Collide(CatScript cat, GameObject hit)
    {
        cat.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(hit));
    }
}
