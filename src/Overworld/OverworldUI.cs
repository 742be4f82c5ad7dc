using System.Linq;
using PMod.UI;
using UnityEngine;

namespace PMod.Overworld.UI
{
    /// <summary>
    /// A panel of the overworld that shows a run.
    /// </summary>
    internal interface OverworldUI
    {
        void Show(RunID runId);
        void Hide();
    }

    /// <summary>
    /// A panel that follows a PB import.
    /// </summary>
    internal interface ImportPbUI
    {
        void StartPbImport(RunID runId);
        void PbImportValueChange(StringEventData data);
        void CancelPbImport(RunID runId);
        void ConfirmPbImport(RunID runId);
    }

    /// <summary>
    /// The last run's splits, when they are the shown run's.
    /// </summary>
    internal class SplitsTableUI : OverworldUI
    {
        const string NO_SPLITS_STRINGID = "PMOD_007";

        private PModOverworld overworld = PModOverworld.Instance;
        private UIHelper ui = UIHelper.Instance;

        private UnityEngine.UI.Text splitsText;

        public SplitsTableUI()
        {
            splitsText = ui.CreateOverworldText();
            splitsText.alignment = TextAnchor.MiddleLeft;
            splitsText.transform.position = ui.GetOverworldPosition(0f, 0.75f);
        }

        public void Show(RunID runId)
        {
            var splits = overworld.LastPlayedSplits();
            var hasSplits = splits != null && runId.Equals(splits.runId);
            splitsText.text = hasSplits ?
                string.Join("\n", splits.splits.Select(frames => PModStrings.ConvertFramesToString(frames)).ToArray()) :
                PModStrings.GetLocalString(NO_SPLITS_STRINGID);
            splitsText.enabled = true;
        }

        public void Hide()
        {
            splitsText.enabled = false;
        }
    }
}
