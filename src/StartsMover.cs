using DefineEnum;
using PMod.Overworld;
using PMod.Overworld.UI;
using Rewired;

namespace PMod
{
    /// <summary>
    /// The game's overworld as the mod takes it over: each of its steps is handed on to
    /// PModOverworld after the game's own.
    /// </summary>
    public class StartsMover : global::StartsMover
    {
        const InputStatus.KeyMap CATEGORY_KEY = InputStatus.KeyMap.Y;

        /// <summary>
        /// The game's text, with the ids of the mod's string table answered from it.
        /// </summary>
        class PModText : LocalKingText
        {
            private LocalKingText gameText;

            public PModText(LocalKingText gameText)
            {
                this.gameText = gameText;
            }

            public override string GetLocaliseText(string id, int lang)
            {
                PModStrings strings = PModStrings.Instance;
                return strings.HasStringId(id) ? strings.GetString(id, lang) : gameText.GetLocaliseText(id, lang);
            }
        }

        public override void Start()
        {
            base.Start();
            // Nothing else creates these; they must be there before the overworld's start event.
            PModStrings strings = PModStrings.Instance;
            OverworldUIManager uiManager = OverworldUIManager.Instance;
            PModGlobalHotkeys hotkeys = PModGlobalHotkeys.Instance;

            GlobalWork gWork = GlobalWork.Instance;
            if (!(gWork.localKingText is PModText))
            {
                gWork.localKingText = new PModText(gWork.localKingText);
            }

            PModOverworld.Instance.StartOverworld(this);
        }

        public override void ChangePlanet(STAR_KIND starKind)
        {
            base.ChangePlanet(starKind);
            PModOverworld.Instance.ChangePlanet(starKind);
        }

        public override void EnterEarchObject(EarchObject earchObject)
        {
            base.EnterEarchObject(earchObject);
            PModOverworld.Instance.EnterEarchObject(earchObject);
        }

        public override void ExitEarchObject(EarchObject earchObject)
        {
            base.ExitEarchObject(earchObject);
            PModOverworld.Instance.ExitEarchObject(earchObject);
        }

        public override void HoverMission(GAMEINFO_MIS mission)
        {
            base.HoverMission(mission);
            PModOverworld.Instance.HoverMission(mission);
        }

        public override void PickMission(GAMEINFO_MIS mission)
        {
            base.PickMission(mission);
            PModOverworld.Instance.ConfirmMission(mission);
        }

        /// <summary>
        /// While a PB is typed, the import takes all of the overworld's input.
        /// </summary>
        protected override void UpdateInput(InputController input)
        {
            if (ImportPbManager.Instance.UpdatePbImport(input))
            {
                return;
            }
            base.UpdateInput(input);
            InputStatus pad = input.Pad(0);
            if (pad.IsDown(InputStatus.KeyMap.RStickUp) || pad.IsDown(InputStatus.KeyMap.RStickDown))
            {
                OverworldUIManager.Instance.RightStickScroll(pad.IsDown(InputStatus.KeyMap.RStickUp));
            }
            if (pad.IsDown(CATEGORY_KEY))
            {
                PModOverworld.Instance.AdvanceActiveCategory();
            }
        }
    }
}
