// The start: loads the scene and plays the player's commands from standard input, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Scene.Build();
// After Load, the first frame gives each live script its Start, so every Start has run before any
// command is read.
Host.Load();
Host.Frame();
string line;
// Input ends at end of stream or at a line that is quit after trimming; either way
// PlayerPrefs.Save below still runs.
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    // A limit of 2 keeps the rest of the line whole in words[1].
    string[] words = line.Trim().Split(' ', 2);
    switch (words[0])
    {
        case "touch":
            // The point is in world units, as in touch 0 2.5, with a dot as the decimal mark in
            // any locale.
            float[] point = words[1].Split(' ').Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
            // Frame clears the pressed flag, so scripts see the press for that one frame; a touch
            // while the finger is already down counts as a move.
            Host.Press(ToScreen(point[0], point[1]));
            Host.Frame();
            break;
        case "lift":
            Host.Lift();
            Host.Frame();
            break;
        case "wait":
            // At 60 frames a second, wait 0.5 runs 30 frames and wait 0.005 rounds to none.
            for (int i = 0; i < Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); i++)
                Host.Frame();
            break;
        case "click":
            Button button = GameObject.Find(words[1])?.GetComponent<Button>();
            // onClick is invoked directly, so CanTap alone decides whether a player could have
            // reached the button.
            if (button && CanTap(button))
                button.onClick.Invoke();
            else
                Console.WriteLine(words[1] + " can't be tapped");
            Host.Frame();
            break;
        case "show":
            Show();
            break;
        case "":
            break;
        default:
            Console.WriteLine("unknown command: " + line);
            break;
    }
}
PlayerPrefs.Save();

// The screen pixel that shows a world point.
static Vector3 ToScreen(float x, float y)
{
    Camera cam = Camera.main;
    float height = cam.orthographicSize, width = height * Screen.width / Screen.height;
    Vector3 c = cam.transform.position;
    // With the camera at the origin, orthographic size 5 and a 1080 by 1920 screen, width is
    // 2.8125, so world (0, 0) maps to pixel (540, 960) and (2.8125, 5) maps to (1080, 1920).
    return new Vector3(((x - c.x) / width + 1) / 2 * Screen.width, ((y - c.y) / height + 1) / 2 * Screen.height, 0);
}

// Where a person could tap it.
static bool CanTap(Button button)
{
    Image image = button.GetComponent<Image>();
    // An x scale of 0 or less counts as hidden, and a disabled raycaster on the MainCanvas blocks
    // every button.
    return button.gameObject.activeInHierarchy && button.enabled && button.interactable && image && image.enabled
        && button.transform.lossyScale.x > 0 && GameObject.FindWithTag("MainCanvas").GetComponent<GraphicRaycaster>().enabled;
}

static string Hex(Color color)
{
    // Each channel rounds to a byte and alpha is dropped, so gray at 0.5 prints as #808080.
    Color32 c = color;
    return $"#{c.r:X2}{c.g:X2}{c.b:X2}";
}

static string At(Vector3 p) { return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", p.x, p.y); }

static void Show()
{
    Console.WriteLine("screen: " + (CustomizeButton.unlockState ? "unlock" : CustomizeButton.customizeState ? "customize" : "game") + (GameController.gameState ? " playing" : ""));
    // Particles and sounds come from every active object; texts, buttons and renderers also need a
    // positive x scale.
    List<GameObject> active = Host.objects.Where(g => g.activeInHierarchy).ToList(), shown = active.Where(g => g.transform.lossyScale.x > 0).ToList();
    foreach (GameObject g in shown)
    {
        Text text = g.GetComponent<Text>();
        if (text && text.enabled && !string.IsNullOrWhiteSpace(text.text))
            Console.WriteLine($"text {g.name}: {text.text}");
    }
    GameObject bottle = GameController.GiveCurrentBottle();
    if (bottle && bottle.activeInHierarchy)
    {
        float tilt = bottle.transform.eulerAngles.z;
        // A tilt from 0 to 360 is shown from -180 to 180, so 350 prints as -10; the liquid colour
        // comes from the bottle's second child.
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "bottle: {0} at {1} tilt {2:0.0} scale {3:0.00} liquid {4}", bottle.name.Replace("(Clone)", ""),
            At(bottle.transform.position), tilt > 180 ? tilt - 360 : tilt, bottle.transform.localScale.x, Hex(bottle.transform.GetChild(1).GetComponent<SpriteRenderer>().color)));
    }
    if (CustomizeButton.customizeState)
    {
        GameObject h = ScrollRectSnap.highlightedBottle;
        Image padlock = h.transform.childCount > 0 ? h.transform.GetChild(0).GetComponent<Image>() : null;
        Console.WriteLine($"highlighted: {h.name} {Hex(h.GetComponent<Image>().color)}" + (padlock && padlock.enabled ? " locked" : ""));
    }
    Console.WriteLine("background: " + Hex(Camera.main.backgroundColor));
    Console.WriteLine("particles: " + string.Join(", ", active.SelectMany(g => g.GetComponents<ParticleSystem>()).Where(p => p.isPlaying).Select(p => p.name)));
    Console.WriteLine("sounds: " + string.Join(", ", active.SelectMany(g => g.GetComponents<AudioSource>()).Where(a => a.isPlaying).Select(a => a.clip.name).Distinct()));
    Console.WriteLine("buttons: " + string.Join(", ", shown.Select(g => g.GetComponent<Button>()).Where(b => b && CanTap(b)).Select(b => $"{b.name} ({b.GetComponent<Image>().sprite?.name})")));
    Console.WriteLine("renderers: " + string.Join(", ", shown.SelectMany(g => g.GetComponents<Renderer>())
        .Where(r => r.enabled && !(r is LineRenderer) && !(r is SpriteRenderer s && s.color.a <= 0)).Select(r => r.name + " " + At(r.transform.position))));
}
