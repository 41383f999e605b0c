/*
 * Plays one scripted round of three throws, then checks the backgrounds and the back key and
 * prints the resulting state. Each throw follows the same steps: the cat touches the base, the
 * aiming arrow is sized, marked valid and saved to the ghost, the cat is thrown, and every scene
 * object runs one Update. The cat then lands on the podium, for the first throw, or on the cat
 * thrown before it.
 */
using UnityEngine;
using System.Linq;

// One round, the way the frames would play it.
Scene scene = new Scene();
for(int i = 0; i < 3; i++)
{
    Scene.Collide(scene.Cats[i], scene.Base);
    scene.Arrow.Length = 3 + i;
    scene.Arrow.UpdateGeometry();
    scene.Arrow.SetValid(true);
    scene.Arrow.SaveArrowInGhost();
    scene.Cats[i].setForce(new Vector2(4, 12 + i));
    scene.Send("Update");
    Scene.Collide(scene.Cats[i], i == 0 ? scene.Podium : scene.Cats[i - 1].gameObject);
}

Transform tiles = scene.Backgrounds.transform;
tiles.GetChild(0).GetComponent<Renderer>().isVisible = false;
scene.Backgrounds.CheckBackground();

Input.KeysDown.Add(KeyCode.Escape);
// Only the input object gets this Update, so no other script runs another frame.
scene.InputManager.gameObject.SendMessage("Update");

AudioSource audio = scene.Audio.GetComponent<AudioSource>();
System.Console.WriteLine("score: " + ScoreManager.Instance.Score + "\npodium counter: " + Podest.Instance.Counter
    + "\npodium cat's mass: " + scene.Cats[0].GetComponent<Rigidbody2D>().mass
    + "\nlast sound: " + audio.clip.name + " at pitch " + audio.pitch
    + "\nbackground tiles at: " + string.Join(", ", Enumerable.Range(0, tiles.childCount).Select(i => tiles.GetChild(i).position.y))
    + "\nactivity calls: " + string.Join(", ", new AndroidJavaClass("com.unity3d.player.UnityPlayer")
        .GetStatic<AndroidJavaObject>("currentActivity").Calls));
