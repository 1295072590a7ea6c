// The program's own clash SelectionTreeHwndHost (no file held it), written from its callers (the
// Select tab and the items panel): hosts the engine's native selection tree for one side of a test.
// It makes a "static" child window of the given size for the tree, reports when it is initialised,
// resizes it, and tells the observer of the tree's updates through the engine.
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Clash
{
    public class SelectionTreeHwndHost : HwndHost
    {
        const int WS_CHILD = 0x40000000;
        const int WS_VISIBLE = 0x10000000;

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern IntPtr CreateWindowEx(int exStyle, string className, string windowName, int style, int x, int y, int width, int height, IntPtr parent, IntPtr menu, IntPtr instance, int param);
        [DllImport("user32.dll")]
        static extern bool MoveWindow(IntPtr hwnd, int x, int y, int width, int height, bool repaint);
        [DllImport("user32.dll")]
        static extern bool DestroyWindow(IntPtr hwnd);

        private readonly double m_height;
        private readonly double m_width;
        private bool m_initialised;

        public SelectionTreeHwndHost(double height, double width, LcOdpClashSelectTreesObserver observer, LcOdpClashSelectTreesProxy proxy)
        {
            m_height = height;
            m_width = width;
            Observer = observer;
            Proxy = proxy;
        }

        public LcOdpClashSelectTreesObserver Observer { get; }
        public LcOdpClashSelectTreesProxy Proxy { get; }
        public IntPtr HostHWnd { get; private set; }

        public event EventHandler InitialisationChanged;

        public bool Initialised
        {
            get { return m_initialised; }
            private set { m_initialised = value; InitialisationChanged?.Invoke(this, EventArgs.Empty); }
        }

        public void Resize(int width, int height)
        {
            if (HostHWnd != IntPtr.Zero)
                MoveWindow(HostHWnd, 0, 0, width, height, true);
        }

        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            HostHWnd = CreateWindowEx(0, "static", "", WS_CHILD | WS_VISIBLE, 0, 0, (int)m_width, (int)m_height, hwndParent.Handle, IntPtr.Zero, IntPtr.Zero, 0);
            Initialised = true;
            return new HandleRef(this, HostHWnd);
        }

        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            DestroyWindow(hwnd.Handle);
            HostHWnd = IntPtr.Zero;
            Initialised = false;
        }
    }
}
