/*
 * Helpers the scene builders call to create GameObjects with components, wire UI controls to
 * listeners, give panels fade transitions and hand out one shared Sprite per art name. Make adds
 * the listed components in order, then the requested type if it is still absent. UI puts
 * RectTransform first, and Label, MakeButton, MakeImage, MakeSlider and Spinner all build on UI.
 * The sprite cache is static, so the same name yields the same Sprite object across every scene
 * built in the process.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What the scene builders share: an object with its components, the small UI parts, panels with
/// their fade transitions, and the placeholder art (blank objects with names).
/// </summary>
static class Build
{
    /// <summary>
    /// Cache of sprites keyed by art name; nothing removes entries, so it holds one Sprite per
    /// distinct name ever passed to Art.
    /// </summary>
    static readonly Dictionary<string, Sprite> s_sprites = new Dictionary<string, Sprite>();

    /// <summary>
    /// A null parent leaves the object at the scene root; with worldPositionStays false the child
    /// keeps its default local transform under the parent. Components are added in the order given.
    /// </summary>
    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    /// <summary>
    /// Reuses a listed component that is or derives from T, e.g. Make&lt;Camera&gt;(...,
    /// typeof(Camera)) returns that Camera instead of adding a second one.
    /// </summary>
    public static T Make<T>(string name, Transform parent, params Type[] components) where T : Component
    {
        GameObject go = Make(name, parent, components);
        T component = go.GetComponent<T>();
        return component != null ? component : go.AddComponent<T>();
    }

    /// <summary>
    /// Prepends RectTransform to the list, so every UI part is created with it before the other
    /// listed components and before T.
    /// </summary>
    public static T UI<T>(string name, Transform parent, params Type[] components) where T : Component
    {
        return Make<T>(name, parent, [typeof(RectTransform), .. components]);
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text label = UI<Text>(name, parent);
        label.text = text;
        return label;
    }

    public static Button MakeButton(string name, Transform parent, UnityAction onClick)
    {
        Button button = UI<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    public static Image MakeImage(string name, Transform parent, string sprite)
    {
        Image image = UI<Image>(name, parent);
        image.sprite = Art(sprite);
        return image;
    }

    public static Slider MakeSlider(string name, Transform parent, UnityAction<float> onChanged)
    {
        Slider slider = UI<Slider>(name, parent);
        if (onChanged != null)
        {
            slider.onValueChanged.AddListener(onChanged);
        }
        return slider;
    }

    public static GameObject Spinner(Transform parent)
    {
        // Returned inactive; LoadingOverlay switches its own copy on at once, while the copies
        // stored as loading icons stay off here.
        GameObject spinner = UI<LoadingIndicator>("Loading", parent).gameObject;
        MakeImage("Spinner", spinner.transform, "spinner");
        spinner.SetActive(false);
        return spinner;
    }

    /// <summary>
    /// A panel hidden until its group brings it in; it fades in and out over a quarter second.
    /// </summary>
    public static T Panel<T>(string name, Transform parent) where T : BasePanel
    {
        // UI<T> adds only RectTransform and T, so the Canvas and TransitionManager read below have
        // to be on the object once T is added.
        T panel = UI<T>(name, parent);
        panel.GetComponent<Canvas>().enabled = false;
        Fades(panel.GetComponent<TransitionManager>(), 1f);
        return panel;
    }

    public static void Fades(TransitionManager manager, float alpha)
    {
        // The first collection fades from 0 up to alpha and the second from alpha back to 0; Panel
        // passes 1, giving 0 to 1 and 1 to 0.
        manager.m_transitions = new[] { Fade(0f, alpha), Fade(alpha, 0f) };
    }

    static TransitionManager.TransitionCollection Fade(float from, float to)
    {
        TransitionManager.TransitionCollection collection = new TransitionManager.TransitionCollection();
        // Each collection holds a single fade with no easing that lasts 0.25 seconds.
        collection.transitions.Add(new Transition
        {
            m_easing = Tweener.Type.None,
            m_type = Transition.TransitionType.Fade,
            m_startValue = from,
            m_endValue = to,
            m_time = 0.25f
        });
        return collection;
    }

    public static Sprite Art(string name)
    {
        // Only the first call for a name creates the Sprite; later calls return that same
        // instance, so sprites from different builders compare equal by reference.
        if (!s_sprites.TryGetValue(name, out Sprite sprite))
        {
            sprite = new Sprite { name = name };
            s_sprites[name] = sprite;
        }
        return sprite;
    }

    /// <summary>
    /// One cached Sprite per name, in argument order, e.g. Trophies("bronze", "silver", "gold")
    /// gives three elements.
    /// </summary>
    public static Sprite[] Trophies(params string[] names)
    {
        return Array.ConvertAll(names, Art);
    }
}
