using System;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part of the engine: loads scenes, runs frames and turns typed commands into input.
/// </summary>
public static class Host
{
    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Time.unscaledDeltaTime) && !Application.quitRequested; i++) Engine.Frame();
    }

    // A button of an interactable canvas group, as a pointer could reach it.
    public static string Click(string name)
    {
        var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == name && b.transform.parent.GetComponent<CanvasGroup>().interactable);
        if (button == null) return name + " can't be clicked now";
        button.onClick.Invoke();
        Engine.Frame();
        return "clicked " + name;
    }

    public static void Key(KeyCode key)
    {
        Input.keysDown.Add(key);
        Engine.Frame();
    }

    public static void Axis(float horizontal, float vertical)
    {
        Input.axes["Horizontal"] = horizontal;
        Input.axes["Vertical"] = vertical;
        Engine.Frame();
    }

    // Presses at the screen centre, moves the pointer by (dx, dy) world units over ten frames,
    // holds it for ten more and releases.
    public static void Drag(float dx, float dy)
    {
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Vector3 start = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Input.mouseHeld = true;
        Engine.Frame();
        for (int i = 1; i <= 20; i++)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(start + new Vector3(dx, dy, 0) * Math.Min(1f, i / 10f));
            Engine.Frame();
        }
        Input.mouseHeld = false;
        Engine.Frame();
    }

    // What the screen and the speakers would give.
    public static string Show()
    {
        var s = new StringBuilder();
        s.AppendLine($"scene {SceneManager.GetActiveScene().name}, time scale {Time.timeScale}");
        foreach (var group in Object.FindObjectsOfType<CanvasGroup>().Where(g => g.alpha > 0))
        {
            var buttons = Object.FindObjectsOfType<Button>().Where(b => b.transform.parent == group.transform).Select(b => b.gameObject.name);
            s.AppendLine($"panel {group.gameObject.name} (alpha {group.alpha:F2}{(group.interactable ? "" : ", not interactable")}): {string.Join(", ", buttons)}");
        }
        foreach (var text in Object.FindObjectsOfType<TextMeshProUGUI>().Where(t => t.text != ""))
            s.AppendLine($"text {text.gameObject.name}: \"{text.text}\" {text.color}");
        var camera = Camera.main;
        if (camera) s.AppendLine($"camera size {camera.orthographicSize:F2} at {camera.transform.position}");
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player)
        {
            var cloth = player.GetComponent<MouseController>().m_CurrentCloth;
            s.AppendLine($"player at {player.transform.position}, velocity {player.GetComponent<Rigidbody2D>().velocity}, cloth {(cloth ? cloth.GetComponent<GrabbableCloth>().m_ClothType.ToString() : "none")}");
            var thread = Object.FindObjectOfType<ThreadController>();
            s.AppendLine($"links used {thread.linkUsed}, thread points: {string.Join(" ", thread.lineRenderer.positions)}");
            var patches = Object.FindObjectsOfType<PatchBehaviour>().OrderBy(p => Vector3.Distance(p.transform.position, player.transform.position)).Take(5);
            s.AppendLine($"nearest patches: {string.Join(", ", patches.Select(p => p.gameObject.name + " " + p.transform.position))}");
        }
        foreach (var hole in Object.FindObjectsOfType<HoleBehaviour>())
        {
            int left = Object.FindObjectsOfType<WinSewPoints>().Count(p => p.transform.parent == hole.transform);
            bool completed = hole.GetComponent<SpriteRenderer>().sprite == hole.completedSprite;
            s.AppendLine($"hole {hole.targetCloth} at {hole.transform.position}, sew points left {left}{(completed ? ", completed" : "")}");
        }
        foreach (var cloth in Object.FindObjectsOfType<GrabbableCloth>())
            s.AppendLine($"cloth {cloth.m_ClothType} at {cloth.transform.position}, alpha {cloth.m_Sprite.color.a:F2}");
        s.AppendLine($"sounds playing: {string.Join(", ", Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name))}");
        var background = Object.FindObjectOfType<BackgroundScroller>();
        if (background)
        {
            var material = background.GetComponent<Renderer>().material;
            s.AppendLine($"background offset {material.mainTextureOffset}, tiling {material.mainTextureScale}, scale {background.transform.localScale}");
        }
        return s.ToString();
    }
}
