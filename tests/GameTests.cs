/*
 * Checks the scripts' behaviour on a fresh Scene per test. The constructor resets the static cat
 * state and builds the scene, and the scene's Awake calls point the singletons at the new objects.
 * Sounds are checked on the AudioPlayer's source, to four decimal places for pitch.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// The scripts keep state in statics, so the tests run one at a time, each on a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    private readonly Scene _scene;
    private readonly List<CatScript> _cats;

    public GameTests()
    {
        // The cat statics outlive a test, so they are reset before the new scene's Awake and Start
        // run.
        CatScript.ResetPodiumCount();
        CatScript.IsLost = false;
        CatScript.HighestCatPosition = Vector3.zero;
        _scene = new Scene();
        _cats = _scene.Cats;
    }

    private void AssertSound(string name, float pitch)
    {
        AudioSource source = _scene.Audio.GetComponent<AudioSource>();
        Assert.True(source.isPlaying);
        Assert.Equal(name, source.clip.name);
        Assert.Equal(pitch, source.pitch, 4);
    }

    private void BuildTower()
    {
        // The first cat on the podium starts the tower; each later cat is thrown and then lands on
        // the one below.
        Scene.Collide(_cats[0], _scene.Podium);
        for(int i = 1; i < 3; i++)
        {
            _cats[i].setForce(new Vector2(0, 10));
            Scene.Collide(_cats[i], _cats[i - 1].gameObject);
        }
    }

    private bool LostAfter(CatScript cat, GameObject hit)
    {
        CatScript.IsLost = false;
        Scene.Collide(cat, hit);
        return CatScript.IsLost;
    }

    [Fact]
    public void ArrowMovesOnlyItsTipAndColoursItsMaterial()
    {
        AimingArrow arrow = _scene.Arrow;
        arrow.Length = 4;
        arrow.UpdateGeometry();
        // With Length 4 and CenterOffset 1, the tip sits at y = 1 + 4 = 5, while the base corners
        // stay at y = 1 and x = ±0.5.
        Assert.Equal(new[] { new Vector3(0, 5, 0), new Vector3(-0.5f, 1, 0), new Vector3(0.5f, 1, 0) },
                     arrow.GetComponent<MeshFilter>().sharedMesh.vertices);
        arrow.SetValid(true);
        Assert.Equal(new Color(1, 1, 0, 1), arrow.ArrowMaterial.GetColor("_Color"));
        arrow.SetValid(false);
        Assert.Equal(new Color(1, 0, 0, 1), arrow.ArrowMaterial.GetColor("_Color"));
    }

    [Fact]
    public void GhostKeepsTheSavedArrowAndShowsOnlyWhenSavedAndNotBlocked()
    {
        AimingArrowGhost ghost = _scene.Ghost;
        _scene.Arrow.transform.Rotate(0, 0, 30);
        _scene.Arrow.SaveArrowInGhost();
        _scene.Arrow.Length = 9;
        _scene.Arrow.UpdateGeometry();
        // The ghost keeps the tip saved at Length 2, y = 1 + 2 = 3, not the one for the later
        // Length 9.
        Assert.Equal(3, ghost.GetComponent<MeshFilter>().sharedMesh.vertices[0].y);
        Assert.Equal(_scene.Arrow.transform.rotation, ghost.transform.rotation);

        // Show is expected to leave the ghost inactive while it is blocked, and after Disable
        // until the arrow is saved again.
        ghost.Hide();
        ghost.Block();
        ghost.Show();
        Assert.False(ghost.gameObject.activeSelf);
        ghost.Disable();
        ghost.Show();
        Assert.False(ghost.gameObject.activeSelf);
        _scene.Arrow.SaveArrowInGhost();
        ghost.Show();
        Assert.True(ghost.gameObject.activeSelf);
    }

    [Fact]
    public void BackgroundsStackAboveOnceTheOldestIsOutOfView()
    {
        Transform tiles = _scene.Backgrounds.transform;
        float[] Heights() => Enumerable.Range(0, tiles.childCount).Select(i => tiles.GetChild(i).position.y).ToArray();
        _scene.Backgrounds.CheckBackground();
        // Tiles are BackgroundHeight 10 apart; once the lowest is marked out of view, it is moved
        // above the top one, so 0 and 10 become 10 and 20.
        Assert.Equal(new float[] { 0, 10 }, Heights());
        tiles.GetChild(0).GetComponent<Renderer>().isVisible = false;
        _scene.Backgrounds.CheckBackground();
        Assert.Equal(new float[] { 10, 20 }, Heights());
        _scene.Backgrounds.Reset();
        Assert.Equal(new float[] { 0, 10 }, Heights());
    }

    [Fact]
    public void ThrowCutsTheHorizontalImpulseAndMeowsByItsStrength()
    {
        _cats[0].setForce(new Vector2(8, 15));
        // The x impulse 8 is expected to be cut to 6, so with mass 5 the velocity is (6/5, 15/5) =
        // (1.2, 3), and the pitch is 0.6 + |(6, 15)| / 100, about 0.7616.
        Assert.Equal(new Vector2(6 / 5f, 3), _cats[0].GetComponent<Rigidbody2D>().velocity);
        Assert.True(_cats[0].isFlying());
        AssertSound("meeow", 0.6f + new Vector2(6, 15).magnitude / 100);
    }

    [Fact]
    public void FirstCatOnThePodiumStartsTheTowerAndALaterOneIsLost()
    {
        _cats[0].transform.position = new Vector3(1, 2, 0);
        Scene.Collide(_cats[0], _scene.Podium);
        Assert.True(_cats[0].TowerCreationNeeded());
        Assert.Equal(1, ScoreManager.Instance.Score);
        Assert.Equal(1, Podest.Instance.Counter);
        AssertSound("catLanded", 1);
        Assert.Equal(LayerMask.NameToLayer("Tower"), _cats[0].gameObject.layer);
        Assert.Equal(new Vector3(1, 2, 0), CatScript.HighestCatPosition);

        // A second cat reaching the podium after the tower has started is lost.
        Assert.True(LostAfter(_cats[1], _scene.Podium));
    }

    [Fact]
    public void ThrownCatsStackOntoTheTowerCatsBody()
    {
        BuildTower();
        Rigidbody2D body = _cats[0].GetComponent<Rigidbody2D>();
        Assert.Same(_cats[0].transform, _cats[2].transform.parent);
        Assert.Null(_cats[2].GetComponent<Rigidbody2D>());
        // Each of the two stacked cats adds 0.2 of its mass 5 to the bottom cat's body: 5 + 2 ·
        // 0.2 · 5 = 7.
        Assert.Equal(5 + 2 * 0.2f * 5, body.mass, 4);
        Assert.Equal(3, ScoreManager.Instance.Score);

        // Once on the tower other contacts are ignored; without a body a throw is ignored.
        Assert.False(LostAfter(_cats[1], new GameObject("Wall")));
        _cats[1].setForce(new Vector2(50, 50));
        // The catLanded sound from building the tower is still the last one, so the ignored throw
        // played no meow.
        AssertSound("catLanded", 1);
        Assert.Equal(new Vector2(0, 0), body.velocity);
    }

    [Fact]
    public void ContactsDecideWhetherACatIsLost()
    {
        Scene.Collide(_cats[0], _scene.Podium);
        // A cat that was never thrown and touches the tower cat is lost and is not attached to it.
        Assert.True(LostAfter(_cats[1], _cats[0].gameObject));
        Assert.Null(_cats[1].transform.parent);
        Assert.True(LostAfter(_cats[0], _scene.Ground));
        AssertSound("catLandedGround", 1);
        Assert.True(LostAfter(_cats[2], new GameObject("Wall")));

        // After a throw, touching the base is not a loss; the cat is then on the base and no
        // longer flying.
        _cats[2].setForce(new Vector2(0, 10));
        Assert.False(LostAfter(_cats[2], _scene.Base));
        Assert.True(_cats[2].isOnBase());
        Assert.False(_cats[2].isFlying());
    }

    [Fact]
    public void AFlyingCatLeavingTheScreenIsLost()
    {
        bool LostAt(float x)
        {
            CatScript.IsLost = false;
            _cats[0].transform.position = new Vector3(x, 0, 0);
            _scene.Send("Update");
            return CatScript.IsLost;
        }
        // Before any throw, leaving the screen is not a loss; after one, x = ±6 is lost and x =
        // 4.9 is not.
        Assert.False(LostAt(6));
        _cats[0].setForce(new Vector2(0, 10));
        Assert.True(LostAt(6));
        Assert.True(LostAt(-6));
        Assert.False(LostAt(4.9f));
    }

    [Fact]
    public void KillDetachesTheCatAndPopsItOffOnlyWhenVisible()
    {
        BuildTower();
        CatScript.IsLost = true;
        _cats[1].Kill();
        Assert.Null(_cats[1].transform.parent);
        Assert.False(_cats[1].GetComponent<BoxCollider2D>().enabled);
        Assert.False(CatScript.IsLost);
        Assert.Equal(Vector3.zero, CatScript.HighestCatPosition);
        Rigidbody2D body = _cats[1].GetComponent<Rigidbody2D>();
        Assert.Equal(7, body.mass);
        // The new body has mass 7 and an upward impulse between 15 and 20, so velocity.y lies
        // between 15/7 and 20/7.
        Assert.InRange(body.velocity.y, 15 / 7f, 20 / 7f);

        _cats[2].SpriteRenderer.isVisible = false;
        _cats[2].Kill();
        Assert.Null(_cats[2].GetComponent<Rigidbody2D>());
    }

    [Fact]
    public void RotateTurnsTheSprite()
    {
        _cats[0].rotate(90);
        // A 90° turn about z is the quaternion (0, 0, sin 45°, cos 45°), so z ≈ 0.7071.
        Assert.Equal(0.7071f, _cats[0].transform.Find("Sprite").rotation.z, 4);
    }

    [Fact]
    public void BackKeySendsTheGameToTheBackgroundUnlessInputsAreBlocked()
    {
        // GetStatic hands out one shared object per class and field name, so this list collects
        // every call made on the same activity.
        List<string> calls = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Calls;
        Input.KeysDown.Add(KeyCode.Escape);
        _scene.InputManager.BlockInputs = true;
        _scene.Send("Update");
        Assert.Empty(calls);
        _scene.InputManager.BlockInputs = false;
        _scene.Send("Update");
        // Input's key sets are static, so Escape is cleared here before it can reach later tests.
        Input.KeysDown.Clear();
        Assert.Equal("moveTaskToBack(True)", calls.Single());
    }

    [Fact]
    public void PlaySoundPlaysTheNamedClipAndNothingForAnUnknownName()
    {
        AudioPlayer.GetInstance().PlaySound("catLandedGround", 1.5f);
        AudioPlayer.GetInstance().PlaySound("purr", 0.5f);
        AssertSound("catLandedGround", 1.5f);
    }
}
