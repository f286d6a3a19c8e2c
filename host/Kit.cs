using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small builders for the objects that scene and prefab files would hold.
/// </summary>
public static class Kit
{
    public static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 60, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
        if (!active) go.SetActive(false);
        return go;
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Img(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 60, bool active = true)
    {
        Image image = Ui(name, parent, x, y, w, h, active).AddComponent<Image>();
        image.sprite = Sprite(name);
        return image;
    }

    /// <summary>An Image with a Button and a child "Text"; listener is what the scene file would bind.</summary>
    public static Button Btn(string name, Transform parent, string label, UnityAction listener = null, float x = 0, float y = 0, float w = 160, float h = 60)
    {
        Image image = Img(name, parent, x, y, w, h);
        Button button = image.gameObject.AddComponent<Button>();
        Label("Text", image.transform, label);
        if (listener != null) button.onClick.AddPersistentListener(listener);
        return button;
    }

    public static InputField Field(string name, Transform parent, string placeholder)
    {
        Image image = Img(name, parent);
        InputField field = image.gameObject.AddComponent<InputField>();
        Label("Placeholder", image.transform, placeholder);
        return field;
    }

    /// <summary>A panel that starts hidden, with a Close button: the given listener, else one that hides the panel.</summary>
    public static GameObject Panel(string name, Transform parent, UnityAction close = null)
    {
        GameObject panel = Img(name, parent, 0, 0, 1000, 600).gameObject;
        Btn("Close", panel.transform, "关闭", close ?? (() => panel.SetActive(false)), 450, 260, 80, 60);
        panel.SetActive(false);
        return panel;
    }

    /// <summary>A stand-in for art: a blank, named placeholder.</summary>
    public static Sprite Sprite(string name) => new Sprite(name);

    public static AudioClip Clip(string name) => new AudioClip(name);

    /// <summary>N children named 0..N-1, for the win-streak marks.</summary>
    public static VictoryOrDefeat Streak(Transform parent)
    {
        GameObject go = Ui("WinningStreak", parent);
        VictoryOrDefeat v = go.AddComponent<VictoryOrDefeat>();
        v.childs = new GameObject[5];
        for (int i = 0; i < 5; i++) v.childs[i] = Img(i.ToString(), go.transform, i * 20, 0, 20, 20).gameObject;
        return v;
    }
}
