using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from the example's scene builders and runs frames of the stand-in, whose state is static.
public class GameTests
{
    /// <summary>
    /// Runs before every test and undoes what earlier tests changed, such as a paused time scale,
    /// held input, the quit flag and the menu payload; seeding with 3 makes random draws start the
    /// same way each time.
    /// </summary>
    public GameTests()
    {
        Time.timeScale = 1;
        Input.axes.Clear();
        Input.mouseHeld = false;
        Application.quitRequested = false;
        MainMenuController.hasPayload = false;
        Scenes.debugPlayer = false;
        Random.InitState(3);
        Scenes.Register();
    }

    /// <summary>
    /// The player is looked up by tag on each use, so after a scene load it finds the new player;
    /// it is null while no active object has the tag.
    /// </summary>
    static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    static UIController UI => Object.FindObjectOfType<UIController>();
    /// <summary>
    /// This joins the names of the clips now playing; for example, after a loss it is exactly
    /// "Lose", so the music is no longer among them.
    /// </summary>
    static string Sounds => string.Join(",", Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name));

    /// <summary>
    /// The 4-second wait goes past the opening black screen, which the fade test shows lasting
    /// between 2.5 and 4 seconds.
    /// </summary>
    static void StartLevel(int allowedLinks = 25)
    {
        MainMenuController.payload = Scenes.Small;
        MainMenuController.payload.numberOfAllowedLinks = allowedLinks;
        MainMenuController.hasPayload = true;
        Host.Load("GameScene");
        Host.Wait(4);
    }

    static void MoveTo(Vector3 position)
    {
        Player.transform.position = position;
        Engine.Frame();
    }

    static GameObject[] NewPatches() =>
        Object.FindObjectsOfType<PatchBehaviour>().Select(p => p.gameObject).Except(Object.FindObjectOfType<ThreadController>().anchorPoints).ToArray();

    /// <summary>
    /// Sew points are children of their hole, and FindObjectsOfType skips destroyed objects, so
    /// sewn points drop out of this list.
    /// </summary>
    static WinSewPoints[] SewPoints(HoleBehaviour hole) =>
        Object.FindObjectsOfType<WinSewPoints>().Where(p => p.transform.parent == hole.transform).ToArray();

    /// <summary>
    /// Setting the timer to 0 asks for a spawn at once. The loop then waits up to 60 one-second
    /// steps for an enabled, fully opaque cloth of the wanted type. If none appears, cloth stays
    /// null and MoveTo throws.
    /// </summary>
    static GrabbableCloth Grab(ClothType type)
    {
        var spawner = Object.FindObjectOfType<ClothSpawnManager>();
        spawner.m_SpawnTimer = 0;
        GrabbableCloth cloth = null;
        for (int i = 0; i < 60 && cloth == null; i++)
        {
            Host.Wait(1);
            cloth = Object.FindObjectsOfType<GrabbableCloth>().FirstOrDefault(c => c.m_ClothType == type && !c.m_DisableCloth && c.m_Sprite.color.a == 1);
        }
        MoveTo(cloth.transform.position);
        // No other cloth may drift into the player while it sews.
        spawner.m_SpawnTimer = 1000;
        foreach (var other in Object.FindObjectsOfType<GrabbableCloth>().Where(c => c != cloth)) Object.Destroy(other.gameObject);
        return cloth;
    }

    /// <summary>
    /// The lose screen must be fully shown, with the given reason as its text and only the lose
    /// clip playing.
    /// </summary>
    static void AssertLost(string message)
    {
        Assert.Equal(1, UI.loseScreen.alpha);
        Assert.Equal(message, UI.loseText.text);
        Assert.Equal("Lose", Sounds);
    }

    /// <summary>
    /// The points are listed once before moving, so each one is still visited while earlier ones
    /// are sewn away; one more frame then runs.
    /// </summary>
    static void Sew(HoleBehaviour hole)
    {
        foreach (var point in SewPoints(hole)) MoveTo(point.transform.position);
        Engine.Frame();
    }

    [Fact]
    public void MainMenuPanelsStartTheChosenLevelAndQuit()
    {
        // Small sits on a panel that only Play reveals, and Back hides it again; Medium starts a
        // level with 35 links.
        Host.Load("MainMenu");
        Assert.Equal("Small can't be clicked now", Host.Click("Small"));
        Host.Click("Play");
        Host.Click("Back");
        Assert.Equal("Small can't be clicked now", Host.Click("Small"));
        Host.Click("Play");
        Host.Click("Medium");
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Engine.Frame();
        Assert.Equal("35 Links left", UI.threadLeftText.text);
        Host.Load("MainMenu");
        Host.Click("Quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void LevelStartLaysPatchesAndColouredHolesThenFadesIn()
    {
        Host.Load("GameScene");
        // A scene may leave the links text unset; the camera keeps its size from the start.
        UI.threadLeftText = null;
        Host.Wait(2.5f);
        Assert.Equal(1, UI.blackScreen.alpha);
        Assert.Equal(10, Camera.main.orthographicSize);
        Host.Wait(1.5f);
        Assert.Equal(0, UI.blackScreen.alpha);
        Assert.Equal("Music", Sounds);
        var holes = Object.FindObjectsOfType<HoleBehaviour>();
        Assert.Equal(new[] { ClothType.RedCloth, ClothType.BlueCloth }, holes.Select(h => h.targetCloth));
        Assert.All(holes, h => Assert.NotEmpty(SewPoints(h)));
        var patches = Object.FindObjectsOfType<PatchBehaviour>().Select(p => (Vector2)p.transform.position).ToArray();
        // Patches lie at least 4 apart and at least 2.5 from any hole, and one lies 5 below the
        // player's start, for example a patch at (0, 0) with the player at (0, 5).
        Assert.True(patches.Length > 10);
        Assert.All(patches, p => Assert.All(patches.Where(q => !q.Equals(p)), q => Assert.True((p - q).magnitude >= 4)));
        Assert.All(patches, p => Assert.All(holes, h => Assert.True((p - (Vector2)h.transform.position).magnitude >= 2.5f)));
        Assert.Contains(patches, p => (p + new Vector2(0, 5) - (Vector2)Player.transform.position).magnitude < 0.01f);
    }

    [Fact]
    public void UsingMoreLinksThanAllowedLoses()
    {
        // Two links are allowed but four new patches are visited, so the links run out on the way.
        StartLevel(2);
        foreach (var patch in NewPatches().Take(4)) MoveTo(patch.transform.position);
        Host.Wait(1);
        Assert.Equal("Game Over", UI.threadLeftText.text);
        AssertLost(UI.loseThreadString);

        // With no listener for the links left, running out still loses.
        StartLevel(2);
        Object.Destroy(UI);
        bool lost = false;
        GameController.RanOutOfThread += () => lost = true;
        foreach (var patch in NewPatches().Take(4)) MoveTo(patch.transform.position);
        Assert.True(lost);
        Assert.Equal("Lose", Sounds);
    }

    [Fact]
    public void LeavingTheWorldLoses()
    {
        StartLevel();
        MoveTo(new Vector3(40, 0, 0));
        Host.Wait(1);
        AssertLost(UI.loseOutOfBoundString);
    }

    [Fact]
    public void DragZoomsOutAndLaunchesThePlayerTheOtherWayWithTheCamera()
    {
        StartLevel();
        Vector3 start = Player.transform.position;
        // A drag of 2 to the left zooms out past 10.3 and throws the player right at over 9 units
        // a second; after 3 seconds the camera has followed on x and zoomed back to 10.
        Host.Drag(-2, 0);
        Assert.True(Camera.main.orthographicSize > 10.3f);
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.x > 9);
        Host.Wait(3);
        Assert.True(Player.transform.position.x - start.x > 8);
        Assert.Equal(Player.transform.position.x, Camera.main.transform.position.x);
        Assert.True(Mathf.Abs(Camera.main.orthographicSize - 10) < 0.01f);
    }

    [Fact]
    public void ClothsSpawnAroundThePlayerInHoleColoursDriftAndFadeFarAway()
    {
        Host.Load("GameScene");
        Host.Wait(0.1f);
        var cloths = Object.FindObjectsOfType<GrabbableCloth>();
        Assert.InRange(cloths.Length, 1, 3);
        Assert.All(cloths, c => Assert.Contains(c.m_ClothType, Scenes.Small.numHoles));
        Assert.All(cloths, c => Assert.InRange(c.transform.position.x - Player.transform.position.x, -12, 12));
        // The farthest cloth is tracked: its y falls over a second, and once it is moved 40 units
        // away it starts to fade.
        var cloth = cloths.OrderBy(c => Vector3.Distance(c.transform.position, Player.transform.position)).Last();
        float y = cloth.transform.position.y;
        Host.Wait(1);
        Assert.True(cloth.transform.position.y < y);
        cloth.transform.position = Player.transform.position + new Vector3(40, 0, 0);
        Host.Wait(3.5f);
        Assert.True(cloth.m_Sprite.color.a < 1);
    }

    [Fact]
    public void SewingEveryHoleWithItsColourWins()
    {
        StartLevel();
        foreach (var hole in Object.FindObjectsOfType<HoleBehaviour>())
        {
            var cloth = Grab(hole.targetCloth);
            // Reaching a cloth makes it the player's current cloth and a child of the player;
            // finishing the hole swaps its sprite and clears the current cloth.
            Assert.Equal(cloth.gameObject, Player.GetComponent<MouseController>().m_CurrentCloth);
            Assert.Equal(Player.transform, cloth.transform.parent);
            Sew(hole);
            Assert.Empty(SewPoints(hole));
            Assert.Equal(hole.completedSprite, hole.GetComponent<SpriteRenderer>().sprite);
            Assert.Null(Player.GetComponent<MouseController>().m_CurrentCloth);
        }
        Host.Wait(1);
        Assert.Equal(1, UI.winScreen.alpha);
        Assert.Contains("Win", Sounds);

        // A lose after the win is ignored.
        MoveTo(new Vector3(40, 0, 0));
        Host.Wait(1);
        Assert.Equal(0, UI.loseScreen.alpha);
    }

    [Fact]
    public void PauseStopsTimeAndTheMenusChangeSceneAfterTheFade()
    {
        StartLevel();
        var game = Object.FindObjectOfType<GameController>();
        Player.GetComponent<Rigidbody2D>().velocity = new Vector2(5, 0);
        // P pauses, so the time scale drops to 0 and the player holds still despite its velocity;
        // Escape resumes.
        Host.Key(KeyCode.P);
        Vector3 paused = Player.transform.position;
        Host.Wait(1);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, UI.pauseScreen.alpha);
        Assert.Equal(paused, Player.transform.position);
        Host.Key(KeyCode.Escape);
        Host.Wait(0.1f);
        Assert.NotEqual(paused, Player.transform.position);
        Host.Key(KeyCode.P);
        // Replay keeps the old GameController until the fade ends a second later, and then the
        // scene is new and time runs again.
        Host.Click("Replay");
        Assert.Same(game, Object.FindObjectOfType<GameController>());
        Host.Wait(1);
        Assert.NotSame(game, Object.FindObjectOfType<GameController>());
        Assert.Equal(1, Time.timeScale);
        MoveTo(new Vector3(40, 0, 0));
        Host.Wait(4);
        Host.Click("Menu");
        Host.Wait(1);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BackgroundFillsTheViewAndScrollsWithThePlayer()
    {
        StartLevel();
        var background = Object.FindObjectOfType<BackgroundScroller>();
        Assert.InRange(background.transform.localScale.x, 35.5f, 35.6f);
        Assert.InRange(background.transform.localScale.y, 19.95f, 20.05f);
        // A vertical drag shifts only the texture's y offset.
        Host.Drag(0, -2);
        Host.Wait(1);
        Assert.True(background.GetComponent<Renderer>().material.mainTextureOffset.y > 0.1f);
        Assert.Equal(0, background.GetComponent<Renderer>().material.mainTextureOffset.x);
    }

    [Fact]
    public void DebugControllerMovesThePlayerByTheAxes()
    {
        Scenes.debugPlayer = true;
        StartLevel();
        float x = Player.transform.position.x;
        // With debugPlayer set, a full positive horizontal axis moves the player more than 9 units
        // right in one second.
        Host.Axis(1, 0);
        Host.Wait(1);
        Assert.True(Player.transform.position.x - x > 9);
    }

    [Fact]
    public void ThreadLaysALinkPerNewPatchAndTakesOneBackForThePatchBefore()
    {
        StartLevel();
        var thread = Object.FindObjectOfType<ThreadController>();
        var patches = NewPatches();
        // After patch 0 the count is used. Patch 1 adds a link, stepping 2 right and back onto it
        // adds none, and returning to patch 0 takes that link back. The line holds one point per
        // anchor.
        MoveTo(patches[0].transform.position);
        int used = thread.linkUsed;
        MoveTo(patches[1].transform.position);
        Assert.Equal(used + 1, thread.linkUsed);
        Assert.Equal($"{25 - used - 1} Links left", UI.threadLeftText.text);
        MoveTo(patches[1].transform.position + new Vector3(2, 0, 0));
        MoveTo(patches[1].transform.position);
        Assert.Equal(used + 1, thread.linkUsed);
        MoveTo(patches[0].transform.position);
        Assert.Equal(used, thread.linkUsed);
        Assert.Equal(thread.anchorPoints.Count, thread.lineRenderer.positionCount);
    }

    [Fact]
    public void LinksTextShowsNormalWarningLastAndGameOver()
    {
        // With seven links, 6 left shows in the normal colour, 5 and 1 left and the last-link
        // message show in the warning colour, and the ninth patch ends on Game Over.
        StartLevel(7);
        var patches = NewPatches();
        var seen = new System.Collections.Generic.List<(string, Color)>();
        foreach (var patch in patches.Take(9))
        {
            MoveTo(patch.transform.position);
            seen.Add((UI.threadLeftText.text, UI.threadLeftText.color));
        }
        Assert.Contains(("6 Links left", UI.normalColor), seen);
        Assert.Contains(("5 Links left", UI.warningColor), seen);
        Assert.Contains(("1 Links left", UI.warningColor), seen);
        Assert.Contains(("Last Link Left!", UI.warningColor), seen);
        Assert.Equal(("Game Over", UI.gameOverColor), seen.Last());
    }

    [Fact]
    public void SewPointsStayForTheWrongColourAndCountForTheRightOrNoCloth()
    {
        StartLevel();
        var holes = Object.FindObjectsOfType<HoleBehaviour>();
        // While holding the second hole's colour, sewing the first hole leaves its points, and
        // sewing the second clears its points and drops the cloth. With no cloth held, the first
        // hole then sews.
        Grab(holes[1].targetCloth);
        int left = SewPoints(holes[0]).Length;
        Sew(holes[0]);
        Assert.Equal(left, SewPoints(holes[0]).Length);
        Sew(holes[1]);
        Assert.Empty(SewPoints(holes[1]));
        Assert.Null(Player.GetComponent<MouseController>().m_CurrentCloth);
        Sew(holes[0]);
        Assert.Empty(SewPoints(holes[0]));
    }
}
