/*
 * Builds game objects in code rather than loading them from assets. Art keeps one object per asset
 * type and name, so every request for the same sprite, clip, material or texture returns the first
 * one made. Build creates GameObjects with a parent, tag, layer and local position, then adds
 * components to them. Its UI helpers all go through Obj; when given a UI type they also add a
 * UIInfo and switch the tag to "UI". Animator and Effect take their clips and sprites from Art, so
 * objects built under the same names share those assets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GameHost
{
    // Placeholder art: named blank sprites and clips of a set length, one object per name.
    public static class Art
    {
        /// <summary>
        /// The key is the asset type's name followed by the asset name, for example "Spritecoin" or
        /// "AudioClipcoin". A sprite and a clip with the same name therefore stay separate. The
        /// dictionary is static, so it lasts for the whole run.
        /// </summary>
        static readonly Dictionary<string, Object> made = new Dictionary<string, Object>();

        static T Get<T>(string name, System.Func<T> make) where T : Object
        {
            // The make function runs only on the first miss. Later calls with the same key return
            // that first object and ignore their own arguments. For example, Clip("ufo", 2f)
            // followed by Clip("ufo") returns the 2-second clip.
            if (!made.TryGetValue(typeof(T).Name + name, out Object o)) made[typeof(T).Name + name] = o = make();
            // Every key starts with T's name, so the stored object was produced by a make function
            // for T.
            return (T)o;
        }

        public static Sprite Sprite(string name) { return Get(name, () => new Sprite { name = name }); }
        public static AudioClip Clip(string name, float length = 0.5f) { return Get(name, () => new AudioClip(name, length)); }
        public static AnimationClip Anim(string name, float length) { return Get(name, () => new AnimationClip(name, length)); }
        public static Material Material(string name) { return Get(name, () => new Material { name = name }); }
        public static Texture2D Texture(string name) { return Get(name, () => new Texture2D { name = name }); }
    }

    // What the scene builders share: objects, UI elements wired as a scene would, and prefabs.
    public static class Build
    {
        /// <summary>
        /// With a null parent the object sits at the root. With a parent, x and y are offsets in
        /// the parent's space. z is always 0.
        /// </summary>
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged", int layer = 0)
        {
            var go = new GameObject(name) { tag = tag, layer = layer };
            // The parent is set before the position, so the position that follows is read relative
            // to the new parent.
            go.transform.SetParent(parent);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>
        /// Canvases are always created at the root. Commands.Click and Show treat everything under
        /// a disabled canvas as off screen, so enabled decides whether the canvas's contents can be
        /// seen or touched.
        /// </summary>
        public static Canvas Canvas(string name, bool enabled, string tag = "Untagged")
        {
            Canvas canvas = Obj(name, tag: tag).AddComponent<Canvas>();
            canvas.enabled = enabled;
            return canvas;
        }

        public static Text Text(Component parent, string name, UIInfo.TextType type = UIInfo.TextType.None, string tag = "Untagged")
        {
            // When a text type is given, the tag argument is ignored and the text is tagged "UI".
            // Without a type, the text keeps the caller's tag and gets no UIInfo.
            GameObject go = Obj(name, parent.transform, tag: type == UIInfo.TextType.None ? tag : "UI");
            if (type != UIInfo.TextType.None)
            {
                UIInfo info = go.AddComponent<UIInfo>();
                info.uitype = UIInfo.UItype.text;
                info.textType = type;
            }
            return go.AddComponent<Text>();
        }

        public static Image Image(Component parent, string name, string sprite = null, string tag = "Untagged")
        {
            Image image = Obj(name, parent.transform, tag: tag).AddComponent<Image>();
            // A null name leaves the image without a sprite. Any other name uses the shared sprite
            // from Art.
            image.sprite = sprite == null ? null : Art.Sprite(sprite);
            return image;
        }

        // A button with an image; UI-tagged with a label when it has a button type.
        public static Button Button(Component parent, string name, UnityAction onClick, UIInfo.ButtonType type = UIInfo.ButtonType.None, string tag = "Untagged")
        {
            GameObject go = Obj(name, parent.transform, tag: type == UIInfo.ButtonType.None ? tag : "UI");
            go.AddComponent<Image>();
            Button button = go.AddComponent<Button>();
            // This listener is the button's only handler. Commands.Click fires it by invoking
            // onClick.
            button.onClick.AddListener(onClick);
            if (type != UIInfo.ButtonType.None)
            {
                UIInfo info = go.AddComponent<UIInfo>();
                info.uitype = UIInfo.UItype.button;
                info.buttonType = type;
                // The label has no text type, so it stays an untagged plain Text. Commands.ShowUI
                // prints the first Text it finds on the button as its label.
                Text(go.transform, name + "Label");
            }
            return button;
        }

        // A button whose label is a UI-tagged text, as the Yes and No answers are.
        public static Button Answer(Component parent, string name, UnityAction onClick, UIInfo.TextType label)
        {
            // The button is made with no type, so Button adds no automatic label and no UIInfo.
            // The single label created next carries the text type instead.
            Button button = Button(parent, name, onClick);
            Text(button, name + "Label", label);
            return button;
        }

        public static SpriteRenderer Sprite(GameObject go, string sprite)
        {
            SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
            renderer.sprite = Art.Sprite(sprite);
            return renderer;
        }

        public static BoxCollider2D Box(GameObject go, float width, float height, float offsetY = 0, bool trigger = false)
        {
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            // offsetY moves the box's centre up. With height h and offset h/2, the box spans y = 0
            // to h, so the object's origin sits at its base. For example, height 1.8 with offset
            // 0.9 covers 0 to 1.8.
            box.size = new Vector2(width, height);
            box.offset = new Vector2(0, offsetY);
            box.isTrigger = trigger;
            return box;
        }

        public static Rigidbody2D Body(GameObject go, RigidbodyType2D type, float gravityScale = 1f)
        {
            Rigidbody2D body = go.AddComponent<Rigidbody2D>();
            body.bodyType = type;
            body.gravityScale = gravityScale;
            return body;
        }

        // An animator whose controller has one layer with these states, each a clip of its name.
        public static Animator Animator(GameObject go, string prefix, params (string state, float length)[] states)
        {
            // All states go on layer 0. Each clip is named prefix + state, so prefix "camera_"
            // with state "idle" gives "camera_idle". Repeated names reuse the cached clip.
            var controller = new RuntimeAnimatorController();
            foreach (var s in states) controller.AddState(0, s.state, Art.Anim(prefix + s.state, s.length));
            Animator animator = go.AddComponent<Animator>();
            animator.runtimeAnimatorController = controller;
            return animator;
        }

        // A particle effect prefab with a blank sprite so that the screen print shows it.
        public static GameObject Effect(string name)
        {
            GameObject go = Obj(name);
            go.AddComponent<ParticleSystem>();
            Sprite(go, name);
            // Callers keep the object returned by MakePrefab, not go.
            return Engine.MakePrefab(go);
        }
    }
}
