// Stand-in for UnityEngine.UI: Text, Image, Button, Scrollbar and their bases; nothing is drawn, the state is kept.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class UIBehaviour : MonoBehaviour { }

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>
        /// As the event system's raycast: a shown raycast target drawn after the target (above it,
        /// the canvas drawing its children in order), outside the target's own children, whose
        /// rect holds the target's position takes a tap aimed at the target.
        /// </summary>
        internal static bool Covered(Transform target)
        {
            var order = new List<Transform>();
            var own = new HashSet<Transform>();
            GameObject.Walk(target.root, t => order.Add(t));
            GameObject.Walk(target, t => own.Add(t));
            Vector3 at = target.position;
            for (int i = order.IndexOf(target) + 1; i < order.Count; i++)
            {
                var rt = order[i] as RectTransform;
                if (rt == null || own.Contains(rt) || !rt.gameObject.activeInHierarchy) continue;
                var r = rt.rect;
                Vector3 p = rt.InverseTransformPoint(at);
                if (p.x < r.x || p.x > r.x + r.width || p.y < r.y || p.y > r.y + r.height || r.width <= 0 || r.height <= 0) continue;
                foreach (var g in rt.GetComponents<Graphic>()) if (g.enabled && g.raycastTarget) return true;
            }
            return false;
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment;
        public bool supportRichText = true;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite;
        public Sprite overrideSprite;
        public Type type;
        public FillMethod fillMethod;
        public bool preserveAspect;
        float fill = 1f;
        /// <summary>Kept in 0..1, as Unity does.</summary>
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
        public void SetNativeSize()
        {
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get { return targetGraphic as Image ?? GetComponent<Image>(); } }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>What a tap does (host-facing): the listeners run if the button can be pressed and nothing drawn above it takes the tap.</summary>
        public void Press() { if (interactable && isActiveAndEnabled && !Graphic.Covered(transform)) onClick.Invoke(); }
    }

    public class Scrollbar : Selectable
    {
        float val;
        public float value { get { return val; } set { val = Mathf.Clamp01(value); } }
        public float size = 0.2f;
        public int numberOfSteps;
    }
}
