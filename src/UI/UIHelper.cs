using PMod.Overworld;
using UnityEngine;

namespace PMod.UI
{
    /// <summary>
    /// An area of the screen.
    /// </summary>
    public class BoundaryRect
    {
        public Vector2 min;
        public Vector2 max;

        public Vector2 GetDimensions()
        {
            return new Vector2(max.x - min.x, max.y - min.y);
        }
    }

    public class UIHelper : SingletonMonoBehaviour<UIHelper>
    {
        /// <summary>
        /// The overworld fills the screen.
        /// </summary>
        public BoundaryRect GetOverworldBoundaryRect()
        {
            return new BoundaryRect { min = new Vector2(0f, 0f), max = new Vector2(Screen.width, Screen.height) };
        }

        /// <summary>
        /// The point at these fractions of the overworld's width and height.
        /// </summary>
        public Vector3 GetOverworldPosition(float fx, float fy)
        {
            BoundaryRect rect = GetOverworldBoundaryRect();
            Vector2 dimensions = rect.GetDimensions();
            return new Vector3(rect.min.x + (fx * dimensions.x), rect.min.y + (fy * dimensions.y), 0f);
        }

        /// <summary>
        /// A new, empty text on the overworld's canvas.
        /// </summary>
        public UnityEngine.UI.Text CreateOverworldText()
        {
            Transform canvas = PModOverworld.Instance.startsMover._uiCommon._text_title.transform.parent;
            GameObject text = new GameObject("PModText");
            text.transform.SetParent(canvas);
            return text.AddComponent<UnityEngine.UI.Text>();
        }
    }
}
