// Stand-in for the game that loads the mod: only the types and members the mod calls, plain
// behaviour. The game itself is not rebuilt; its overworld comes with the UI objects the mod
// finds by path, and its steps are virtual so that the mod's StartsMover can take them over.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using DefineEnum;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

namespace DefineEnum
{
    public enum GAMEINFO_MIS
    {
        MAS1, MAS2, MAS3, MAS4, MAS5, MAS6, MAS7, MAS8, MAS9, MTM, CANCER, CYGNUS, CORONA, PISCES,
        VIRGO, URSA, GEMINI, TAURUS, NORTH_STAR, ETERNAL1, ETERNAL2, ETERNAL3, TUTORIAL, ENDING
    }

    /// <summary>
    /// The same names and values as GAMEINFO_MIS.
    /// </summary>
    public enum GAMEINFO_MIS_ORIG
    {
        MAS1, MAS2, MAS3, MAS4, MAS5, MAS6, MAS7, MAS8, MAS9, MTM, CANCER, CYGNUS, CORONA, PISCES,
        VIRGO, URSA, GEMINI, TAURUS, NORTH_STAR, ETERNAL1, ETERNAL2, ETERNAL3, TUTORIAL, ENDING
    }

    public enum LANGUAGE { JAPANESE, ENGLISH = 1 }
}

namespace Rewired
{
    public class InputController : SingletonMonoBehaviour<InputController>
    {
        private InputStatus pad = new InputStatus();

        public InputStatus Pad(int index)
        {
            return pad;
        }
    }

    public class InputStatus
    {
        public enum KeyMap { Back, X, Y, RStickUp, RStickDown }

        internal HashSet<KeyMap> buttonsDown = new HashSet<KeyMap>();

        /// <summary>
        /// True only in the frame the button went down.
        /// </summary>
        public bool IsDown(KeyMap key)
        {
            return buttonsDown.Contains(key);
        }
    }
}

namespace MyGame
{
    public enum SFX { brake }

    /// <summary>
    /// Plays nothing: it keeps what was played, for the game to show.
    /// </summary>
    public class SoundController : SingletonMonoBehaviour<SoundController>
    {
        public List<SFX> played = new List<SFX>();

        public void PlaySE(SFX sfx, float volume, float pitch)
        {
            played.Add(sfx);
        }
    }
}

/// <summary>
/// The one object of T. It is registered before T's constructor runs, as the engine has a
/// component before its fields are set, so that two singletons may read each other in their
/// field initializers.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance
    {
        get
        {
            MonoBehaviour instance;
            if (!Host.singletons.TryGetValue(typeof(T), out instance))
            {
                instance = (T)FormatterServices.GetUninitializedObject(typeof(T));
                Host.singletons[typeof(T)] = instance;
                new GameObject(typeof(T).Name).Attach(instance);
                ConstructorInfo constructor = typeof(T).GetConstructor(
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                constructor.Invoke(instance, null);
            }
            return (T)instance;
        }
    }
}

public class GlobalWork : SingletonMonoBehaviour<GlobalWork>
{
    public LocalKingText localKingText = new LocalKingText();
    public LANGUAGE language = LANGUAGE.ENGLISH;
    /// <summary>
    /// The mission picked last; the game sets it when a mission is picked.
    /// </summary>
    public GAMEINFO_MIS playMission;
}

/// <summary>
/// The game's text table: the strings the game was given, by id and language.
/// </summary>
public class LocalKingText
{
    private Dictionary<string, string> texts = new Dictionary<string, string>();

    public void SetText(string id, LANGUAGE lang, string text)
    {
        texts[id + "/" + (int)lang] = text;
    }

    /// <summary>
    /// An id with no text in that language gives the id back.
    /// </summary>
    public virtual string GetLocaliseText(string id, int lang)
    {
        string text;
        return texts.TryGetValue(id + "/" + lang, out text) ? text : id;
    }
}

public static class GameDebug
{
    public static bool canDisplayFPS = false;
}

public class UITextLocalizer : MonoBehaviour
{
    public void SetEnabled(bool value)
    {
        enabled = value;
    }
}

public class KeyImageCheck : MonoBehaviour
{
    public enum eVisibleType { All }

    public InputStatus.KeyMap iconKeyType;
    public eVisibleType visibleType;
}

public class EarchObject : MonoBehaviour
{
    public GAMEINFO_MIS mission;
}

public class PauseMenu { }
public class AttachableProp { }
public class AnalogInput { }

/// <summary>
/// A size as the game shows it, in m, cm and mm.
/// </summary>
public class KatamariSize
{
    public int m;
    public int cm;
    public int mm;
}

public static class StringHelper
{
    public static KatamariSize GetDiplayKatariSizeUnit(int mm)
    {
        return new KatamariSize { m = mm / 1000, cm = mm / 10 % 100, mm = mm % 10 };
    }

    /// <summary>
    /// Leading parts that are zero are left out: "1m2cm3mm", "2cm3mm".
    /// </summary>
    public static string ConvertSizeToStringNoSize(KatamariSize size)
    {
        string text = size.m > 0 ? size.m + "m" : "";
        text += size.m > 0 || size.cm > 0 ? size.cm + "cm" : "";
        return text + size.mm + "mm";
    }
}

/// <summary>
/// The game's overworld. It is built with the UI objects that the mod finds under its canvas.
/// </summary>
public class StartsMover : MonoBehaviour
{
    public enum STAR_KIND { EARCH, MOON }

    public class UICommon
    {
        public Text _text_title;
        public RawImage _rImage_mono;
        public GameObject _go_dialog;
    }

    /// <summary>
    /// Lays out the earth objects of the shown planet; the stand-in has none to lay out.
    /// </summary>
    public class EarchRotator
    {
        public void SetupEarchObjects()
        {
        }
    }

    public UICommon _uiCommon = new UICommon();
    public EarchRotator _earchRotator = new EarchRotator();

    public StartsMover()
    {
        Transform canvas = new GameObject("Canvas").transform;
        _uiCommon._text_title = Child(canvas, "Text_title").gameObject.AddComponent<Text>();
        _uiCommon._go_dialog = Child(canvas, "GO_dialog").gameObject;
        _uiCommon._go_dialog.SetActive(false);
        _uiCommon._rImage_mono = _uiCommon._go_dialog.AddComponent<RawImage>();
        Transform earchUi = Child(canvas, "go_earchUI");
        Transform moonMode = Child(earchUi, "GO_moonMode");
        SentakuText(moonMode, 0.08f);
        LocalizedText(moonMode, "Text_moon", 0.04f);
        Transform dialogMode = Child(earchUi, "GO_dialogMode");
        dialogMode.gameObject.SetActive(false);
        SentakuText(dialogMode, 0.08f);
    }

    public virtual void Start()
    {
    }

    public virtual void ChangePlanet(STAR_KIND starKind)
    {
    }

    /// <summary>
    /// The cursor comes to rest on an earth object.
    /// </summary>
    public virtual void EnterEarchObject(EarchObject earchObject)
    {
    }

    public virtual void ExitEarchObject(EarchObject earchObject)
    {
    }

    /// <summary>
    /// The mission of the earth object under the cursor is shown.
    /// </summary>
    public virtual void HoverMission(GAMEINFO_MIS mission)
    {
    }

    public virtual void PickMission(GAMEINFO_MIS mission)
    {
        GlobalWork.Instance.playMission = mission;
    }

    public void Update()
    {
        UpdateInput(InputController.Instance);
    }

    /// <summary>
    /// The overworld's own input: the stand-in has no cursor to move.
    /// </summary>
    protected virtual void UpdateInput(InputController input)
    {
    }

    static Transform Child(Transform parent, string name)
    {
        Transform child = new GameObject(name).transform;
        child.SetParent(parent);
        return child;
    }

    static Transform LocalizedText(Transform parent, string name, float y)
    {
        Transform text = Child(parent, name);
        text.gameObject.AddComponent<Text>();
        text.gameObject.AddComponent<UITextLocalizer>();
        text.position = new Vector3(Screen.width / 2f, Screen.height * y, 0f);
        return text;
    }

    static void SentakuText(Transform parent, float y)
    {
        Transform text = LocalizedText(parent, "Text_sentaku", y);
        Child(text, "Image_leftStick").gameObject.AddComponent<KeyImageCheck>();
        foreach (string dir in new[] { "up", "down", "left", "right" })
        {
            Child(text, "Image_icon_" + dir);
        }
    }
}
