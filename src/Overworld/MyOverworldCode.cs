/*
 * Runs the mod's overworld screen. PModOverworld receives calls for overworld start, planet
 * change, mission hover and confirm, and object enter and exit; it updates its own state and the
 * category manager, then emits a matching EventBus event. ImportPbManager, MonoTextureManager and
 * OverworldUIManager subscribe to these events in their constructors. A personal-best import is
 * driven by polling UpdatePbImport with the controller input. Each step of an import emits its own
 * event, which OverworldUIManager passes to the panels that implement ImportPbUI. The UI fields
 * stay null until the overworld start event has run, so hover and exit handling depends on that
 * event coming first.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using System.Linq;
using DefineEnum;
using PMod.Category;
using PMod.Debug;
using PMod.Score;
using PMod.Stats;
using PMod.Save;
using PMod.Splits;
using PMod.UI;
using PMod.Vanilla;
using MyGame;

namespace PMod.Overworld
{
    /// <summary>
    /// A small state machine for typing in a personal-best score. Back starts an import when the
    /// prompt is visible, keyboard keys build importedValue, X parses and records the value, and
    /// Back cancels. importingPb and importedValue are public, and PModOverworld reads importingPb
    /// through IsImportingPb.
    /// </summary>
    internal class ImportPbManager : SingletonMonoBehaviour<ImportPbManager>
    {
        /// <summary>
        /// These instances are fetched once, when the field initializers run during construction.
        /// </summary>
        private EventBus eventBus = EventBus.Instance;
        private PModOverworld overworld = PModOverworld.Instance;
        private ILStatsManager ilStatsManager = ILStatsManager.Instance;

        const string START_IMPORT_STRINGID = "PMOD_043";
        const string CANCEL_IMPORT_STRINGID = "PMOD_046";
        const InputStatus.KeyMap START_IMPORT_KEY = InputStatus.KeyMap.Back;
        const InputStatus.KeyMap CANCEL_IMPORT_KEY = InputStatus.KeyMap.Back;
        const InputStatus.KeyMap CONFIRM_IMPORT_KEY = InputStatus.KeyMap.X;
        /// <summary>
        /// Maps each listened key to the text it appends. Backspace maps to the empty string, so a
        /// Backspace press on an empty buffer falls through to the append branch and leaves the
        /// value unchanged.
        /// </summary>
        static Dictionary<KeyCode, string> listenableKeyStrings;
        /// <summary>
        /// A snapshot of the dictionary's keys, built once so that each frame's input scan iterates
        /// a plain list.
        /// </summary>
        static List<KeyCode> listenableKeyCodes;

        /// <summary>
        /// These GameObjects stay null until OnOverworldStart finds them in the game's UI
        /// hierarchy. ShowUi, HideUi and CanStartPbImport dereference them.
        /// </summary>
        GameObject importUiText = null;
        GameObject importUiButton = null;
        GameObject dialogImportUiText = null;
        GameObject dialogImportUiButton = null;
        public bool importingPb = false;
        public string importedValue = null;

        /// <summary>
        /// Every handler is registered under the type's full name as its id, at priority 0.
        /// </summary>
        public ImportPbManager()
        {
            string handlerId = GetType().ToString();
            eventBus.On(STARTS_MOVER_EVENT.OVERWORLD_START, handlerId, 0, OnOverworldStart);
            eventBus.On(STAR_KIND_EVENT.OVERWORLD_PLANET_CHANGE, handlerId, 0, OnPlanetChange);
            eventBus.On(RUN_ID_EVENT.OVERWORLD_MISSION_HOVER, handlerId, 0, OnMissionHover);
            eventBus.On(EARCH_OBJECT_EVENT.OVERWORLD_EARCH_OBJ_EXIT, handlerId, 0, OnEarchObjectExit);
        }

        /// <summary>
        /// Returns true while input belongs to the import. That includes the frame an import
        /// starts, since the method then returns the freshly set importingPb. It also includes the
        /// frame an import is confirmed or cancelled, because that branch returns true
        /// unconditionally. When no import is running and none starts, the result is false.
        /// </summary>
        public bool UpdatePbImport(InputController input)
        {
            var runId = overworld.ActiveRunID();
            var pad = input.Pad(0);
            // Start and cancel read the same Back key. Because CanStartPbImport is false while
            // importing, a Back press during an import skips this branch and reaches the cancel
            // check instead.
            var shouldStartPbImport = pad.IsDown(START_IMPORT_KEY) && CanStartPbImport();
            if (shouldStartPbImport)
            {
                StartPbImport(runId);
            }
            else if (importingPb)
            {
                var shouldCancelPbImport = pad.IsDown(CANCEL_IMPORT_KEY);
                if (shouldCancelPbImport)
                {
                    CancelPbImport(runId);
                }
                else
                {
                    var shouldConfirmPbImport = pad.IsDown(CONFIRM_IMPORT_KEY);
                    if (shouldConfirmPbImport)
                    {
                        // The buffer is parsed again with the active run's score tag, which is the
                        // same parse HandlePbImportInput uses to report validity.
                        var importedScore =
                            AbstractScore.ParseImport(runId.GetScoreTag(), importedValue);
                        // An empty buffer or a failed parse counts as invalid.
                        var isValidPbImport = importedValue.Length > 0 && importedScore != null;
                        if (isValidPbImport)
                        {
                            ConfirmPbImport(runId, importedScore);
                        }
                        else
                        {
                            // Invalid input only plays the brake sound; importingPb stays true, so
                            // the user can keep editing.
                            PModUtil.PlayGameSFX(SFX.brake, 1.0f, 1.0f);
                        }
                    }
                    else
                    {
                        // Typed keys are read only on frames where neither the Back nor the X
                        // binding is down.
                        HandlePbImportInput(runId);
                    }
                }

                return true;
            }

            return importingPb;
        }

        /// <summary>
        /// The prompt becomes active on mission hover and inactive on object exit or overworld
        /// start, so an import can begin only while a mission is hovered.
        /// </summary>
        bool CanStartPbImport()
        {
            return importUiText.activeSelf && !importingPb;
        }

        /// <summary>
        /// Clears the buffer to "" for each new import and turns the prompt into the cancel text.
        /// The start event lets panels show an empty entry.
        /// </summary>
        void StartPbImport(RunID runId)
        {
            importingPb = true;
            importedValue = "";
            SetImportUiTextValue(PModStrings.GetLocalString(CANCEL_IMPORT_STRINGID));
            eventBus.Emit(RUN_ID_EVENT.OVERWORLD_PB_IMPORT_START, runId);
        }

        /// <summary>
        /// Scans every listened key with Input.GetKeyDown, in the order of listenableKeyCodes, so
        /// several keys in one frame are applied in that order. For example, "1:2" followed by
        /// Backspace becomes "1:". A digit 5 added to "" becomes "5".
        /// </summary>
        void HandlePbImportInput(RunID runId)
        {
            bool valueChanged = false;

            listenableKeyCodes.ForEach(keyCode =>
            {
                var keyPressed = Input.GetKeyDown(keyCode);
                if (keyPressed)
                {
                    var backspacePressed = keyCode == KeyCode.Backspace;
                    if (backspacePressed && importedValue.Length >= 1)
                    {
                        importedValue = importedValue.Substring(0, importedValue.Length - 1);
                    }
                    else
                    {
                        importedValue = importedValue + listenableKeyStrings[keyCode];
                    }

                    valueChanged = true;
                }
            });

            // The change event fires only if some listened key went down this frame, and it fires
            // even when the value ends up the same, as with Backspace on an empty buffer.
            if (valueChanged)
            {
                // valid is computed with the same parse as the confirm step, so panels can show
                // whether X would be accepted.
                var data = new StringEventData
                {
                    value = importedValue,
                    valid = AbstractScore.ParseImport(runId.GetScoreTag(), importedValue) != null
                };
                eventBus.Emit(STRING_EVENT.OVERWORLD_PB_IMPORT_VALUE_CHANGE, data);
            }
        }

        /// <summary>
        /// Clears the flag and restores the start prompt before recording the run through
        /// ILStatsManager, then emits the confirm event so the panels redraw.
        /// </summary>
        void ConfirmPbImport(RunID runId, AbstractScore score)
        {
            importingPb = false;
            SetImportUiTextValue(PModStrings.GetLocalString(START_IMPORT_STRINGID));
            ilStatsManager.RecordImportedRun(runId, score);
            eventBus.Emit(RUN_ID_EVENT.OVERWORLD_PB_IMPORT_CONFIRM, runId);
        }

        /// <summary>
        /// Leaves importedValue as it is; the next StartPbImport resets it to "".
        /// </summary>
        void CancelPbImport(RunID runId)
        {
            importingPb = false;
            SetImportUiTextValue(PModStrings.GetLocalString(START_IMPORT_STRINGID));
            eventBus.Emit(RUN_ID_EVENT.OVERWORLD_PB_IMPORT_CANCEL, runId);
        }

        /// <summary>
        /// A planet change aborts any import in progress for the currently active run.
        /// </summary>
        void OnPlanetChange(StartsMover.STAR_KIND starKind)
        {
            if (importingPb)
            {
                CancelPbImport(overworld.ActiveRunID());
            }
        }

        void OnMissionHover(RunID runId)
        {
            ShowUi();
        }

        void OnEarchObjectExit(EarchObject earchObject)
        {
            HideUi();
        }

        /// <summary>
        /// Looks up the game's selection text and its left-stick icon by hierarchy path under the
        /// title text's parent, for both the moon-mode and dialog-mode copies, and repurposes them
        /// as the import prompt. It ends by hiding the prompt, so the prompt first appears on a
        /// mission hover.
        /// </summary>
        void OnOverworldStart(StartsMover startsMover)
        {
            var goUi = startsMover._uiCommon._text_title.transform.parent;
            importUiText = goUi.Find("go_earchUI/GO_moonMode/Text_sentaku").gameObject;
            importUiButton = goUi.Find("go_earchUI/GO_moonMode/Text_sentaku/Image_leftStick").gameObject;
            HijackLeftStickUi(importUiText, importUiButton);

            dialogImportUiText = goUi.Find("go_earchUI/GO_dialogMode/Text_sentaku").gameObject;
            dialogImportUiButton = goUi.Find("go_earchUI/GO_dialogMode/Text_sentaku/Image_leftStick").gameObject;
            HijackLeftStickUi(dialogImportUiText, dialogImportUiButton);

            SetImportUiTextValue(PModStrings.GetLocalString(START_IMPORT_STRINGID));

            DisableWasdImages(goUi);

            HideUi();
        }

        /// <summary>
        /// Only the moon-mode copies are toggled here; the dialog-mode copies receive text changes
        /// only.
        /// </summary>
        void ShowUi()
        {
            importUiText.SetActive(true);
            importUiButton.SetActive(true);
        }

        void HideUi()
        {
            importUiText.SetActive(false);
            importUiButton.SetActive(false);
        }

        /// <summary>
        /// Turns off the text's UITextLocalizer. It then points the key icon at
        /// InputStatus.KeyMap.Back, the key that starts and cancels an import, with visibility set
        /// to All.
        /// </summary>
        void HijackLeftStickUi(GameObject text, GameObject image)
        {
            text.GetComponent<UITextLocalizer>().SetEnabled(false);
            // NOTE: show import 'left stick' UI
            var check = image.GetComponent<KeyImageCheck>();
            check.iconKeyType = InputStatus.KeyMap.Back;
            check.visibleType = KeyImageCheck.eVisibleType.All;
        }

        /// <summary>
        /// Both prompt copies always receive the same text, through DebugUtil.ExceptionLog.
        /// </summary>
        void SetImportUiTextValue(string value)
        {
            DebugUtil.ExceptionLog(() =>
            {
                importUiText.GetComponent<UnityEngine.UI.Text>().text = value;
                dialogImportUiText.GetComponent<UnityEngine.UI.Text>().text = value;
            });
        }

        /// <summary>
        /// Deactivates the four direction icons next to each prompt copy, so only the Back key icon
        /// remains.
        /// </summary>
        void DisableWasdImages(Transform canvas)
        {
            new List<string> {"up", "down", "left", "right"}.ForEach(dir =>
            {
                canvas.Find(string.Format("go_earchUI/GO_moonMode/Text_sentaku/Image_icon_{0}", dir)).gameObject.SetActive(false);
                canvas.Find(string.Format("go_earchUI/GO_dialogMode/Text_sentaku/Image_icon_{0}", dir)).gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// The static constructor fills both key tables once, before the type is first used. The
        /// keys are the digits, c, m, the period, Backspace, and the semicolon key, which appends
        /// ":".
        /// </summary>
        static ImportPbManager()
        {
            listenableKeyStrings = new Dictionary<KeyCode, string>
            {
                {KeyCode.Alpha0, "0"},
                {KeyCode.Alpha1, "1"},
                {KeyCode.Alpha2, "2"},
                {KeyCode.Alpha3, "3"},
                {KeyCode.Alpha4, "4"},
                {KeyCode.Alpha5, "5"},
                {KeyCode.Alpha6, "6"},
                {KeyCode.Alpha7, "7"},
                {KeyCode.Alpha8, "8"},
                {KeyCode.Alpha9, "9"},
                {KeyCode.C, "c"},
                {KeyCode.M, "m"},
                {KeyCode.Semicolon, ":"},
                {KeyCode.Period, "."},
                {KeyCode.Backspace, ""},
            };
            listenableKeyCodes = listenableKeyStrings.Keys.ToList();
        }
    }

    /// <summary>
    /// Swaps the overworld's mono image for a category-specific texture, on category change and on
    /// mission hover.
    /// </summary>
    internal class MonoTextureManager
    {
        private PModOverworld overworld = PModOverworld.Instance;
        private EventBus eventBus = EventBus.Instance;

        public MonoTextureManager()
        {
            string handlerId = GetType().ToString();

            eventBus.On(RUN_ID_EVENT.OVERWORLD_CATEGORY_CHANGE, handlerId, 0, SetActiveMonoTexture);
            eventBus.On(RUN_ID_EVENT.OVERWORLD_MISSION_HOVER, handlerId, 0, SetActiveMonoTexture);
        }

        void SetActiveMonoTexture(RunID runId)
        {
            SetMonoTexture(runId.category, runId.mission);
        }

        /// <summary>
        /// Changes the image only when a mission is hovered and the given mission is URSA or
        /// TAURUS. It takes the category instance for the tag and asks it for a texture for that
        /// mission.
        /// </summary>
        void SetMonoTexture(CATEGORY_TAG categoryTag, GAMEINFO_MIS mission)
        {
            var maybeActiveRunMission = overworld.HoveredMission();
            var isHoveringRun = maybeActiveRunMission.HasValue;
            if (!isHoveringRun)
            {
                // NOTE: don't change mono texture for runs not in "progress"
                return;
            }

            var isUrsaMission = mission == GAMEINFO_MIS.URSA || mission == GAMEINFO_MIS.TAURUS;
            if (!isUrsaMission)
            {
                // NOTE: custom categories only change mono textures on Ursa missions
                return;
            }

            var ui = overworld.startsMover._uiCommon;
            var category = CategoryHelper.GetCategoryInstance(categoryTag);
            var monoTexture = category.GetRImageMonoTexture(mission);
            var hasMonoTexture = monoTexture != null;
            if (hasMonoTexture)
            {
                // When the category returns null, the old texture stays on _rImage_mono, but the
                // dialog object holding it is deactivated below.
                ui._rImage_mono.texture = monoTexture;
            }
            // NOTE: this needs to be set so we transition between monoTexture and no monoTexture states.
            ui._go_dialog.SetActive(hasMonoTexture);
        }
    }

    /// <summary>
    /// Central overworld state. Its getters delegate to ActiveCategoryManager, the save file's mod
    /// options, or SplitTimer. Each event method updates state first and then emits the matching
    /// EventBus event.
    /// </summary>
    public class PModOverworld : SingletonMonoBehaviour<PModOverworld>
    {
        private GlobalWork gWork = GlobalWork.Instance;
        private XmlSaveFile saveFile = XmlSaveFile.Instance;
        private EventBus eventBus = EventBus.Instance;
        private SplitTimer splitTimer = SplitTimer.Instance;

        private ImportPbManager importPbManager = ImportPbManager.Instance;
        /// <summary>
        /// Constructing this registers its EventBus handlers, so it is created only to listen.
        /// </summary>
        private MonoTextureManager monoTextureManager = new MonoTextureManager();

        private ActiveCategoryManager activeCategoryManager = new ActiveCategoryManager();

        public StartsMover startsMover = null;
        private EarchObject hoveredEarchObject = null;
        /// <summary>
        /// Set only by ConfirmMission; it stays null until a mission has been confirmed.
        /// </summary>
        private RunID lastPlayedRun = null;

        public StartsMover.STAR_KIND startingPlanet = StartsMover.STAR_KIND.EARCH;

        public GAMEINFO_MIS ActiveMission()
        {
            return activeCategoryManager.SafeActiveMission();
        }

        public GAMEINFO_MIS? HoveredMission()
        {
            return activeCategoryManager.HoveredMission();
        }

        public SplitTimes LastPlayedSplits()
        {
            return splitTimer.active;
        }

        public RunID LastPlayedRun()
        {
            return lastPlayedRun;
        }

        /// <summary>
        /// Falls back to GlobalWork.playMission when no run has been confirmed yet.
        /// </summary>
        public GAMEINFO_MIS LastPlayedMission()
        {
            return lastPlayedRun?.mission ?? gWork.playMission;
        }

        public CATEGORY_TAG ActiveCategoryTag()
        {
            return activeCategoryManager.ActiveCategoryTag();
        }

        public AbstractCategory ActiveCategory()
        {
            return CategoryHelper.GetCategoryInstance(ActiveCategoryTag());
        }

        public CATEGORY_GROUP_TAG ActiveCategoryGroupTag()
        {
            return activeCategoryManager.ActiveCategoryGroupTag();
        }

        public void AdvanceActiveCategory()
        {
            activeCategoryManager.AdvanceActiveCategory();
        }

        public SPLITS_COLL_TAG ActiveSplitsCollectionTag()
        {
            return saveFile.saveData.modOptions.splitsCollection;
        }

        public RunID ActiveRunID()
        {
            return activeCategoryManager.ActiveRunID();
        }

        public bool IsImportingPb()
        {
            return importPbManager.importingPb;
        }

        public int ActiveCousin()
        {
            return (int) saveFile.saveData.modOptions.cousin;
        }

        /// <summary>
        /// The NONE tag becomes null; any other model is returned as its enum value cast to int.
        /// </summary>
        public int? ActiveKatamariModel()
        {
            var m = saveFile.saveData.modOptions.katamariModel;
            return m != KATAMARI_MODEL_TAG.NONE ? (int?) m : null;
        }

        /// <summary>
        /// NONE entries are dropped, and the HashSet merges duplicates. For example, presentA =
        /// NONE with presentB = some tag gives a one-element set, and two equal non-NONE tags also
        /// give one element.
        /// </summary>
        public HashSet<int> ActivePresents()
        {
            var presents = new List<int> {
                (int) saveFile.saveData.modOptions.presentA,
                (int) saveFile.saveData.modOptions.presentB,
            }
            .Where(i => i != (int) PRESENT_TAG.NONE).ToList();
            return new HashSet<int>(presents);
        }

        /// <summary>
        /// startsMover is stored before the event, so handlers that read overworld.startsMover
        /// during the start event (such as MonoTextureManager later) find it set.
        /// </summary>
        public void StartOverworld(StartsMover startsMover)
        {
            this.startsMover = startsMover;
            eventBus.Emit(STARTS_MOVER_EVENT.OVERWORLD_START, startsMover);
        }

        public void ChangePlanet(StartsMover.STAR_KIND starKind)
        {
            // NOTE: this needs to happen to make sure objects don't duplicate when the planet changes
            // twice.
            startsMover._earchRotator.SetupEarchObjects();
            eventBus.Emit(STAR_KIND_EVENT.OVERWORLD_PLANET_CHANGE, starKind);
        }

        /// <summary>
        /// The category manager is told first, so the ActiveRunID sent with the event already
        /// reflects the hovered mission.
        /// </summary>
        public void HoverMission(GAMEINFO_MIS mission)
        {
            activeCategoryManager.OnMissionHover(mission);
            eventBus.Emit(RUN_ID_EVENT.OVERWORLD_MISSION_HOVER, ActiveRunID());
        }

        /// <summary>
        /// The run id is captured after OnMissionConfirm. OverworldUIManager reads it on the next
        /// overworld start to show that run's panels again.
        /// </summary>
        public void ConfirmMission(GAMEINFO_MIS mission)
        {
            activeCategoryManager.OnMissionConfirm(mission);
            lastPlayedRun = ActiveRunID();
            eventBus.Emit(RUN_ID_EVENT.OVERWORLD_MISSION_CONFIRM, lastPlayedRun);
        }

        public void EnterEarchObject(EarchObject eObject)
        {
            hoveredEarchObject = eObject;
            eventBus.Emit(EARCH_OBJECT_EVENT.OVERWORLD_EARCH_OBJ_ENTER, eObject);
        }

        /// <summary>
        /// Clears the hovered object and notifies the category manager before emitting, so exit
        /// handlers see the cleared state.
        /// </summary>
        public void ExitEarchObject(EarchObject eObject)
        {
            hoveredEarchObject = null;
            activeCategoryManager.OnEarchObjectExit();
            eventBus.Emit(EARCH_OBJECT_EVENT.OVERWORLD_EARCH_OBJ_EXIT, eObject);
        }
    }
}

namespace PMod.Overworld.UI
{
    /// <summary>
    /// A 5-row, 2-column text table of the hovered run's stats from ILStatsManager. During an
    /// import, only the entries returned by PbImportTableUpdates are overwritten.
    /// </summary>
    internal class MissionStatsUI : OverworldUI, ImportPbUI
    {
        private UIHelper ui = UIHelper.Instance;
        private ILStatsManager ilStatsManager = ILStatsManager.Instance;

        private TextTable statsTable;

        private EventBus eventBus = EventBus.Instance;

        public MissionStatsUI()
        {
            Init();
        }

        void Init()
        {
            // Layout is relative to the overworld boundary. For a 1200x900 boundary, the row
            // height is 900/30 = 30 and the column width is 1200/6 = 200, with the table anchored
            // at overworld position (0, 0.93).
            var overworld = ui.GetOverworldBoundaryRect().GetDimensions();
            var entries = 5;
            var columns = 2;
            var tablePosition = ui.GetOverworldPosition(0f, 0.93f);
            var rowHeight = overworld.y / 30f;
            var columnWidth = overworld.x / 6f;
            var text = ui.CreateOverworldText();
            text.fontSize = 24;
            text.alignment = TextAnchor.MiddleLeft;

            statsTable = new TextTable(tablePosition, text, entries, columns, rowHeight, columnWidth);
        }

        public void Show(RunID runId)
        {
            statsTable.SetEntryValues(ilStatsManager.MissionStatsTable(runId));
            statsTable.SetVisibility(true);
        }

        public void Hide()
        {
            statsTable.SetVisibility(false);
        }

        /// <summary>
        /// Feeds blank, invalid data so the import rows start empty; every other entry keeps the
        /// stats value.
        /// </summary>
        public void StartPbImport(RunID runId)
        {
            var data = new StringEventData {valid = false, value = ""};
            foreach (var e in ilStatsManager.PbImportTableUpdates(data))
            {
                statsTable.SetEntryValue(e.Key, e.Value);
            }
        }

        public void PbImportValueChange(StringEventData data)
        {
            foreach (var e in ilStatsManager.PbImportTableUpdates(data))
            {
                statsTable.SetEntryValue(e.Key, e.Value);
            }
        }

        /// <summary>
        /// Cancel and confirm both rebuild the whole table from ILStatsManager, replacing the
        /// import rows.
        /// </summary>
        public void CancelPbImport(RunID runId)
        {
            statsTable.SetEntryValues(ilStatsManager.MissionStatsTable(runId));
        }

        public void ConfirmPbImport(RunID runId)
        {
            statsTable.SetEntryValues(ilStatsManager.MissionStatsTable(runId));
        }
    }

    /// <summary>
    /// A single left-aligned text at overworld position (0, 1) that shows the localized run name
    /// while visible.
    /// </summary>
    internal class MissionTitleUI : OverworldUI
    {
        UIHelper ui = UIHelper.Instance;

        UnityEngine.UI.Text titleText;

        public MissionTitleUI()
        {
            InitText();
        }

        void InitText()
        {
            titleText = ui.CreateOverworldText();
            titleText.alignment = TextAnchor.MiddleLeft;
            titleText.transform.position = ui.GetOverworldPosition(0f, 1f);
        }

        public void Show(RunID runId)
        {
            titleText.text = PModStrings.GetLocalRunIDName(runId);
            titleText.enabled = true;
        }

        public void Hide()
        {
            titleText.enabled = false;
        }
    }

    /// <summary>
    /// Reuses the game's moon-mode text to show the name of GlobalWork.playMission, and replaces it
    /// with the confirm prompt while an import runs. Hide leaves the text as it is.
    /// </summary>
    internal class ReplayLastMissionUI : OverworldUI, ImportPbUI
    {
        const string CONFIRM_IMPORT_STRINGID = "PMOD_044";

        private PModOverworld overworld = PModOverworld.Instance;
        private GlobalWork gWork = GlobalWork.Instance;

        private UnityEngine.UI.Text textComponent;

        public ReplayLastMissionUI(StartsMover startsMover)
        {
            OnOverworldStart(startsMover);
        }

        public void CancelPbImport(RunID runId)
        {
            ShowLastPlayedMission();
        }

        public void ConfirmPbImport(RunID runId)
        {
            ShowLastPlayedMission();
        }

        public void PbImportValueChange(StringEventData value)
        {
        }

        public void StartPbImport(RunID runId)
        {
            ShowConfirmPbImport();
        }

        /// <summary>
        /// Shifts the text right by earthBottomTextDx, which OverworldUIManager sets before
        /// constructing this panel. The localizer is turned off before the text is written.
        /// </summary>
        void OnOverworldStart(StartsMover startsMover)
        {
            var dx = OverworldUIManager.earthBottomTextDx;
            var goUi = startsMover._uiCommon._text_title.transform.parent;
            var goText = goUi.Find("go_earchUI/GO_moonMode/Text_moon");
            goText.GetComponent<UITextLocalizer>().SetEnabled(false);
            goText.Translate(dx, 0f, 0f);
            this.textComponent = goText.GetComponent<UnityEngine.UI.Text>();
            ShowLastPlayedMission();
        }

        void ShowLastPlayedMission()
        {
            // Reads GlobalWork.playMission rather than PModOverworld's last confirmed run.
            textComponent.text = PModStrings.GetLocalMissionName(gWork.playMission);
        }

        void ShowConfirmPbImport()
        {
            textComponent.text = PModStrings.GetLocalString(CONFIRM_IMPORT_STRINGID);
        }

        public void Show(RunID runId)
        {
            ShowLastPlayedMission();
        }

        public void Hide()
        {
        }
    }

    /// <summary>
    /// A title plus row strings for ScrollableListUI; either field may be null.
    /// </summary>
    public class ScrollableListData
    {
        public string title;
        public string[] rows;
        public ScrollableListData() { }
        public ScrollableListData(string title, string[] rows)
        {
            this.title = title;
            this.rows = rows;
        }
    }

    internal class ScrollableListUI : OverworldUI
    {
        private SoundController soundController = SoundController.Instance;
        private PModOverworld overworld = PModOverworld.Instance;
        private UIHelper ui = UIHelper.Instance;
        private EventBus eventBus = EventBus.Instance;

        private UnityEngine.UI.Text tableTitle;
        private ScrollableTextTable table;
        private readonly System.TimeSpan scrollCooldown = System.TimeSpan.FromSeconds(0.04);
        private System.DateTimeOffset lastScrollTime;
        private System.DateTimeOffset lastScrollSoundTime;

        public ScrollableListUI()
        {
            InitTable();
            lastScrollTime = System.DateTimeOffset.Now;
            lastScrollSoundTime = System.DateTimeOffset.Now;
        }

        /// <summary>
        /// A null result hides everything. Null rows hide the table, and a null title disables the
        /// title text and blanks it.
        /// </summary>
        public void Show(RunID runId)
        {
            var maybeData = CategoryHelper.GetCategoryInstance(runId.category).GetEarthScrollableListData(runId.mission);

            if (maybeData != null) {
                table.SetVisibility(maybeData.rows != null);
                table.SetEntryValues(maybeData.rows);

                tableTitle.enabled = maybeData.title != null;
                tableTitle.text = maybeData.title ?? "";
            } else {
                Hide();
            }
        }

        public void Hide()
        {
            table.SetVisibility(false);
            tableTitle.enabled = false;
        }

        /// <summary>
        /// Scrolls made within 0.04 s of the last accepted scroll are dropped. At 60 frames per
        /// second, frames are about 16.7 ms apart, so with the stick held, every third frame
        /// scrolls (33 ms is under the cooldown and 50 ms is over it).
        /// </summary>
        public void Scroll(bool up)
        {
            if (table == null) {
                return;
            }

            var t = System.DateTimeOffset.Now;
            var isTooSoon = t - lastScrollTime < scrollCooldown;
            if (isTooSoon) {
                return;
            }
            lastScrollTime = t;

            // The table itself stops at its ends.
            table.Scroll(up ? -1 : 1);
        }

        /// <summary>
        /// The title sits at overworld position (1.27, 0.98) and the table starts 0.05 lower. The
        /// table has 30 rows of one column, each row 3% of the boundary height.
        /// </summary>
        void InitTable()
        {
            var titlePos = new Vector2(1.27f, .98f);
            this.tableTitle = ui.CreateOverworldText();
            this.tableTitle.alignment = TextAnchor.MiddleCenter;
            this.tableTitle.fontSize = 35;
            this.tableTitle.transform.position = ui.GetOverworldPosition(titlePos.x, titlePos.y);

            var text = ui.CreateOverworldText();
            text.alignment = TextAnchor.MiddleCenter;
            text.fontSize = 24;

            var dimension = ui.GetOverworldBoundaryRect().GetDimensions();
            var rowHeight = dimension.y * 0.03f;
            var tablePos = ui.GetOverworldPosition(titlePos.x, titlePos.y - 0.05f);
            var rows = 30;
            var columns = 1;
            var columnWidth = 0f; // NOTE: calculate column widths based on content length
            this.table = new ScrollableTextTable(tablePos, text, rows, columns, rowHeight, columnWidth, true);
        }

        /// <summary>
        /// Keeps the same 0.05 gap between title and table that InitTable uses.
        /// </summary>
        public void SetListPosition(float x, float y)
        {
            this.tableTitle.transform.position = ui.GetOverworldPosition(x, y);
            table.SetTablePosition(ui.GetOverworldPosition(x, y - 0.05f));
        }
    }

    /// <summary>
    /// Builds all overworld panels on overworld start and shows or hides them together in response
    /// to EventBus events. It forwards the four import events to the panels that implement
    /// ImportPbUI.
    /// </summary>
    internal class OverworldUIManager : SingletonMonoBehaviour<OverworldUIManager>
    {
        private EventBus eventBus = EventBus.Instance;
        private PModOverworld overworld = PModOverworld.Instance;
        private UIHelper ui = UIHelper.Instance;

        private List<OverworldUI> uis;
        private List<ImportPbUI> pbImportUIs;

        private ScrollableListUI scrollableList;

        /// <summary>
        /// Set to one twenty-fifth of the overworld width in OnOverworldStart, before
        /// ReplayLastMissionUI reads it in its constructor.
        /// </summary>
        public static float earthBottomTextDx = 0f;

        public OverworldUIManager()
        {
            string handlerId = GetType().ToString();
            // The start handler is registered with priority 100, while every other handler here
            // uses 0.
            eventBus.On(STARTS_MOVER_EVENT.OVERWORLD_START, handlerId, 100, OnOverworldStart);
            eventBus.On(STAR_KIND_EVENT.OVERWORLD_PLANET_CHANGE, handlerId, 0, OnOverworldPlanetChange);
            eventBus.On(RUN_ID_EVENT.OVERWORLD_MISSION_HOVER, handlerId, 0, OnMissionHover);
            eventBus.On(EARCH_OBJECT_EVENT.OVERWORLD_EARCH_OBJ_EXIT, handlerId, 0, OnEarchObjectExit);
            eventBus.On(RUN_ID_EVENT.OVERWORLD_MISSION_CONFIRM, handlerId, 0, OnOverworldMissionConfirm);
            eventBus.On(RUN_ID_EVENT.OVERWORLD_CATEGORY_CHANGE, handlerId, 0, OnOverworldCategoryChange);

            eventBus.On(RUN_ID_EVENT.OVERWORLD_PB_IMPORT_START, handlerId, 0, OnPbImportStart);
            eventBus.On(RUN_ID_EVENT.OVERWORLD_PB_IMPORT_CONFIRM, handlerId, 0, OnPbImportConfirm);
            eventBus.On(RUN_ID_EVENT.OVERWORLD_PB_IMPORT_CANCEL, handlerId, 0, OnPbImportCancel);
            eventBus.On(STRING_EVENT.OVERWORLD_PB_IMPORT_VALUE_CHANGE, handlerId, 0, OnPbImportValueChange);
        }

        /// <summary>
        /// Relies on scrollableList having been created by OnOverworldStart.
        /// </summary>
        public void RightStickScroll(bool up)
        {
            scrollableList.Scroll(up);
        }

        void OnOverworldStart(StartsMover startsMover)
        {
            earthBottomTextDx = ui.GetOverworldBoundaryRect().GetDimensions().x / 25f;

            scrollableList = new ScrollableListUI();
            var missionTitleUI = new MissionTitleUI();
            var missionStatsUI = new MissionStatsUI();
            var splitsTable = new SplitsTableUI();
            var replayLastMissionUI = new ReplayLastMissionUI(startsMover);

            // ShowAll and HideAll call the panels in this list order.
            this.uis = new List<OverworldUI>{
                missionTitleUI,
                missionStatsUI,
                splitsTable,
                scrollableList,
                replayLastMissionUI,
            };

            // Only the stats panel and the replay panel react to import events.
            this.pbImportUIs = new List<ImportPbUI> { missionStatsUI, replayLastMissionUI };

            // When returning to the overworld after a confirmed run, that run's panels are shown
            // again at once.
            var lastPlayedRun = overworld.LastPlayedRun();
            if (lastPlayedRun != null) {
                ShowAll(lastPlayedRun);
            }
        }

        /// <summary>
        /// Planet change, object exit and mission confirm each hide every panel.
        /// </summary>
        void OnOverworldPlanetChange(StartsMover.STAR_KIND starKind)
        {
            HideAll();
        }

        void OnMissionHover(RunID runId)
        {
            ShowAll(runId);
        }

        void OnEarchObjectExit(EarchObject earchObject)
        {
            HideAll();
        }

        void OnOverworldMissionConfirm(RunID runId)
        {
            HideAll();
        }

        void OnOverworldCategoryChange(RunID runId)
        {
            ShowAll(runId);
        }

        void ShowAll(RunID runId)
        {
            this.uis.ForEach(ui => ui.Show(runId));
        }

        void HideAll()
        {
            this.uis.ForEach(ui => ui.Hide());
        }

        void OnPbImportStart(RunID runId)
        {
            pbImportUIs.ForEach(ui => ui.StartPbImport(runId));
        }

        void OnPbImportConfirm(RunID runId)
        {
            pbImportUIs.ForEach(ui => ui.ConfirmPbImport(runId));
        }

        void OnPbImportCancel(RunID runId)
        {
            pbImportUIs.ForEach(ui => ui.CancelPbImport(runId));
        }

        void OnPbImportValueChange(StringEventData data)
        {
            pbImportUIs.ForEach(ui => ui.PbImportValueChange(data));
        }
    }
}
