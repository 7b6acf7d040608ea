/*
 * Extends GameEvent with integer local mouse coordinates and a button-down flag, all set once in
 * the constructor and read-only afterwards.
 */
namespace Evlenex.Systems.EventHandling
{
    public class MouseEvent : GameEvent
    {
        /// <summary>
        /// Type strings passed to the base constructor; receivers compare them with ge.type.
        /// </summary>
        public const string MOUSE_DOWN = "mouse_down";
        public const string MOUSE_UP = "mouse_up";
        public const string MOUSE_OVER = "mouse_over";
        public const string MOUSE_OUT = "mouse_out";
        public const string CLICK = "mouse_click";

        private int m_nLocalX;
        private int m_nLocalY;
        private bool m_bMouseButtonDown;

        public MouseEvent(string type, int localX, int localY, bool mouseButtonDown) : base(type)
        {
            m_nLocalX = localX;
            m_nLocalY = localY;
            m_bMouseButtonDown = mouseButtonDown;
        }

        public int localX
        {
            get { return m_nLocalX; }
        }

        public int localY
        {
            get { return m_nLocalY; }
        }

        public bool buttonDown
        {
            get { return m_bMouseButtonDown; }
        }
    }
}
