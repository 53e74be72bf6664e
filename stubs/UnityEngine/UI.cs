// Stand-in of the game engine (Unity): uGUI (UnityEngine.UI: Image, Text, Button, Canvas), UnityEvent and
// UnityAction (UnityEngine.Events), UIBehaviour (UnityEngine.EventSystems) and Assert (UnityEngine.Assertions).
// Nothing is drawn; the host clicks a Button by its object's name (UIHost.ClickButton).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>A list of listeners called in order by Invoke.</summary>
    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> m_listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_listeners.Add(call); }
        public void RemoveListener(UnityAction call) { m_listeners.Remove(call); }
        public void RemoveAllListeners() { m_listeners.Clear(); }
        public void Invoke() { foreach (UnityAction a in m_listeners.ToList()) a(); }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Canvas : Behaviour { }

    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        float m_fFillAmount = 1f;
        public Sprite sprite;
        /// <summary>Filled part of the image, clamped to 0..1.</summary>
        public float fillAmount { get { return m_fFillAmount; } set { m_fFillAmount = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent m_onClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_onClick; } set { m_onClick = value; } }
    }
}

namespace UnityEngine
{
    /// <summary>Host side of uGUI: what a player's click on a button does.</summary>
    public static class UIHost
    {
        /// <summary>Clicks the active, enabled Button on the object with this name: onClick runs if it is
        /// interactable. False when there is no such button or it is not interactable.</summary>
        public static bool ClickButton(string objectName)
        {
            UI.Button b = Object.FindObjectsOfType<UI.Button>().FirstOrDefault(x => x.name == objectName && x.isActiveAndEnabled);
            if (b == null || !b.interactable) return false;
            b.onClick.Invoke();
            return true;
        }
    }
}

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage) { }
    }

    /// <summary>Checks that raise an AssertionException when they fail.</summary>
    public static class Assert
    {
        public static void IsTrue(bool condition) { IsTrue(condition, null); }
        public static void IsTrue(bool condition, string message) { if (!condition) throw new AssertionException("Value was False", message); }
        public static void AreEqual<T>(T expected, T actual) { AreEqual(expected, actual, null); }
        public static void AreEqual<T>(T expected, T actual, string message)
        {
            if (!EqualityComparer<T>.Default.Equals(expected, actual))
                throw new AssertionException("Values are not equal.\nExpected: " + expected + " == " + actual, message);
        }
    }
}
