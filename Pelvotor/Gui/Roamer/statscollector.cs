/*
 * Supplies the status-bar performance panes with live values and state icons. The user control
 * slices one icon strip into nine bitmaps, makes white transparent, and hands them to the view
 * model by group and state. Stats-changed events make the view model raise change notifications,
 * batched through the control's dispatcher. Each bound getter then pulls a fresh value from the
 * stats collector and, for disk, render and worker, swaps in the icon for the value's state. Three
 * global boolean options decide which extra panes appear; they are re-announced whenever global
 * options change.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.OdViewDll;
using System.Windows.Threading;
using Autodesk.Windows;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.InteropHelper;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    using Autodesk.Pelvotor.Api.Interop;
    using LcUOption = PelvoTor.clr.LcUOption;
    using LcUOptionSetProfile = PelvoTor.clr.LcUOptionSet.Profile;
    /// <summary>
    /// View model bound as the control's DataContext. Its statistic getters have side effects on
    /// the icon properties.
    /// </summary>
    class StatsCollectorVM : BaseVM
    {
        /// <summary>
        /// When null, updates run synchronously on the thread that raised StatsChanged.
        /// </summary>
        private Dispatcher m_dispatcher;
        /// <summary>
        /// True while a dispatched update is pending, so a burst of StatsChanged events yields one
        /// refresh.
        /// </summary>
        private bool m_update_scheduled;
        /// <summary>
        /// Each array holds one bitmap per state index from StateToIdx, filled by SetImage.
        /// </summary>
        private BitmapSource[] m_render_icons;
        private BitmapSource[] m_disk_icons;
        private BitmapSource[] m_worker_icons;

        /// <summary>
        /// Option keys defined in the constructor and read by the With* properties.
        /// </summary>
        private static readonly string f_timing_status_panes = "interface.developer.timing_status_panes";
        private static readonly string f_alloc_status_pane = "model.performance.memory.alloc_status_pane";
        private static readonly string f_usage_status_pane = "model.performance.memory.usage_status_pane";

        private BitmapSource m_render_icon;
        /// <summary>
        /// Raises a notification only on a real change, so the repeated assignments from
        /// UpdateValue stay quiet when the state is unchanged.
        /// </summary>
        public BitmapSource RenderIcon
        {
            get { return m_render_icon; }
            set
            {
                if (m_render_icon != value)
                {
                    m_render_icon = value;
                    OnPropertyChanged("RenderIcon");
                }
            }
        }

        /// <summary>
        /// Reading this also updates RenderIcon from the statistic's state. Binding reads therefore
        /// drive icon changes.
        /// </summary>
        public float Render
        {
            get
            {
                return UpdateValue(Statistic.RenderPerformance);
            }
        }

        /// <summary>
        /// Formats the value as a whole-number percentage; for example, 0.756 shows as about 76
        /// percent in the current culture.
        /// </summary>
        public string RenderTooltip
        {
            get
            {
                return string.Format("{0:P0}", Render);
            }
        }

        private BitmapSource m_disk_icon;
        public BitmapSource DiskIcon
        {
            get { return m_disk_icon; }
            set
            {
                if (m_disk_icon != value)
                {
                    m_disk_icon = value;
                    OnPropertyChanged("DiskIcon");
                }
            }
        }
        public float Disk
        {
            get
            {
                return UpdateValue(Statistic.DiskPerformance);
            }
        }

        public string DiskTooltip
        {
            get
            {
                return string.Format("{0:P0}", Disk);
            }
        }

        private BitmapSource m_worker_icon;
        public BitmapSource WorkerIcon
        {
            get { return m_worker_icon; }
            set
            {
                if (m_worker_icon != value)
                {
                    m_worker_icon = value;
                    OnPropertyChanged("WorkerIcon");
                }
            }
        }
        public float Worker
        {
            get
            {
                return UpdateValue(Statistic.WorkerPerformance);
            }
        }

        public string WorkerTooltip
        {
            get
            {
                return string.Format("{0:P0}", Worker);
            }
        }

        public float FPS
        {
            get
            {
                return UpdateValue(Statistic.FPS);
            }
        }

        public float FrameTime
        {
            get
            {
                return UpdateValue(Statistic.FrameTime);
            }
        }

        public float TriangleRate
        {
            get
            {
                return UpdateValue(Statistic.TriangleRate);
            }
        }

        public float MemoryAllocated
        {
            get
            {
                float bytes = UpdateValue(Statistic.AllocatedMemoryDispItem);
                // Converts bytes to mebibytes, so 3,145,728 bytes shows as 3.0.
                return bytes / (1024 * 1024);
            }
        }

        public float MemoryUsage
        {
            get
            {
                float bytes = UpdateValue(Statistic.GraphicsMemoryUsage);
                return bytes / (1024 * 1024);
            }
        }

        /// <summary>
        /// Read on each binding pass; GlobalOptionsChanged re-announces it so that panes appear or
        /// hide.
        /// </summary>
        public bool WithTimeIndicators
        {
            get
            {
                return LcUOption.GetBoolean(f_timing_status_panes);
            }
        }

        public bool WithAllocMem
        {
            get
            {
                return LcUOption.GetBoolean(f_alloc_status_pane);
            }
        }

        public bool WithMemUsage
        {
            get
            {
                return LcUOption.GetBoolean(f_usage_status_pane);
            }
        }

        /// <summary>
        /// Defines the three options with their defaults; usage is shown and the others are hidden.
        /// It then subscribes to stats and global-option events. Icons arrive later through
        /// SetImage.
        /// </summary>
        public StatsCollectorVM()
             : base("StatsCollectorVM")
        {
            m_render_icons = new BitmapSource[3];
            m_disk_icons = new BitmapSource[3];
            m_worker_icons = new BitmapSource[3];

            LcUOption.DefineBoolean(f_timing_status_panes, false, LcUOptionSetProfile.Global);
            LcUOption.DefineBoolean(f_alloc_status_pane, false, LcUOptionSetProfile.Global);
            LcUOption.DefineBoolean(f_usage_status_pane, true, LcUOptionSetProfile.Global);

            Autodesk.Pelvotor.OdViewDll.StatsCollector.StatsChanged += UpdateValues;
            MainDocumentInteropExtensions.GlobalOptionsChanged += GlobalOptionsChanged;
        }

        public StatsCollectorVM(Dispatcher d)
            :this()
        {
            m_dispatcher = d;
        }

        /// <summary>
        /// Raises notifications only, so bindings re-read the With* properties.
        /// </summary>
        private void GlobalOptionsChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("WithTimeIndicators");
            OnPropertyChanged("WithAllocMem");
            OnPropertyChanged("WithMemUsage");
        }

        /// <summary>
        /// Group 0 is disk, 1 render and 2 worker; other values are ignored. The image is also made
        /// the group's current icon, so the last one loaded shows until a statistic arrives.
        /// </summary>
        internal void SetImage(int icon, StatisticState state, BitmapSource img)
        {
            switch (icon)
            {
                case 0:
                    
                    {
                        DiskIcon = img;
                        m_disk_icons[StateToIdx(state)] = img;
                    }
                    break;
                case 1:
                    
                    {
                        RenderIcon = img;
                        m_render_icons[StateToIdx( state)] = img;
                    }
                    break;
                case 2:
                    
                    {
                        WorkerIcon = img;
                        m_worker_icons[StateToIdx(state)] = img;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Marshals the refresh to the UI thread at Render priority. The flag stops further queuing
        /// until the pending callback runs.
        /// </summary>
        private void UpdateValues(Object sender, EventArgs e)
        {
            if (m_dispatcher == null)
            {
                DoUpdate();
            }
            else
            {
                if (!m_update_scheduled)
                {
                    m_update_scheduled = true;
                    m_dispatcher.BeginInvoke(new Action(()=>
                        {
                            // Cleared before DoUpdate, so an event raised during the refresh
                            // schedules another one.
                            m_update_scheduled = false;
                            DoUpdate();
                        }),
                        DispatcherPriority.Render);
                }
            }
        }
        
        /// <summary>
        /// Only announces changes; values and icons are fetched when the bindings call the getters.
        /// </summary>
        private void DoUpdate()
        {
            OnPropertyChanged("Render");
            OnPropertyChanged("RenderTooltip");

            OnPropertyChanged("Disk");
            OnPropertyChanged("DiskTooltip");

            OnPropertyChanged("Worker");
            OnPropertyChanged("WorkerTooltip");

            OnPropertyChanged("FPS");
            OnPropertyChanged("FrameTime");
            OnPropertyChanged("TriangleRate");
            OnPropertyChanged("MemoryAllocated");
            OnPropertyChanged("MemoryUsage");
        }

        /// <summary>
        /// Returns 0 and leaves icons unchanged when the collector has no value. Otherwise it picks
        /// the icon stored for the value's state.
        /// </summary>
        private float UpdateValue(Statistic s)
        {
            StatsValue? stat = Autodesk.Pelvotor.OdViewDll.StatsCollector.GetValue(s);
            if (!stat.HasValue)
                return 0;

            StatisticState state = stat.Value.State;
            float value = stat.Value.Value;

            switch (s)
            {
                case Statistic.RenderPerformance:
                    RenderIcon = m_render_icons[StateToIdx(state)];
                    break;
                case Statistic.DiskPerformance:
                    DiskIcon = m_disk_icons[StateToIdx(state)];
                    break;
                case Statistic.WorkerPerformance:
                    WorkerIcon = m_worker_icons[StateToIdx(state)];
                    break;
                default:
                    break;
            }

            return value;
        }

        /// <summary>
        /// Missing shares index 0; any other state maps to its numeric value minus 1. LoadImages
        /// stores states 1, 2 and 3, which land in 0, 1 and 2.
        /// </summary>
        private int StateToIdx(StatisticState s)
        {
            return s == StatisticState.Missing ? 0 : ((int)s) - 1;
        }
    }


    /// <summary>
    /// Interaction logic for StatsCollector.xaml
    /// </summary>
    public partial class StatsCollector : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Each icon tile is 20 by 10 pixels. Static fields initialize in textual order, so the
        /// offsets must stay above the FIRST_* values derived from them.
        /// </summary>
        static int IMAGE_CX = 20;
        static int IMAGE_CY = 10;
        static int IMAGE_VARIANTS = 3;
        static int DISK_OFFSET = 0;
        static int RENDER_OFFSET = 1;
        static int WORKER_OFFSET = 2;
        static int FIRST_DISK_ICON = DISK_OFFSET * IMAGE_VARIANTS;
        static int FIRST_RENDER_ICON = RENDER_OFFSET * IMAGE_VARIANTS;
        static int FIRST_WORKER_ICON = WORKER_OFFSET * IMAGE_VARIANTS;

        private StatsCollectorVM m_data;

        /// <summary>
        /// The view model and images are set up before InitializeComponent, so bindings find the
        /// data context and icons populated. Passing this control's Dispatcher enables batched
        /// UI-thread updates.
        /// </summary>
        public StatsCollector()
        {
            m_data = new StatsCollectorVM(this.Dispatcher);
            DataContext = m_data;

            LoadImages();

            InitializeComponent();
        }

        /// <summary>
        /// Loads nine tiles from one strip image. When the file is not found, it logs and returns,
        /// and the icon slots stay null.
        /// </summary>
        void LoadImages()
        {
            string img_name = "statusbaricons.bmp";
            string path = string.Empty;
            if (!LcUResource.FindDataFile(DisplaySettings.ImageSubDir, img_name, out path, 62))
            {
                // should not be here
                DisplaySettings.LogMissingImage(System.IO.Path.Combine(DisplaySettings.ImageSubDir, img_name));
                return;
            }

            // Tile i is cut at x = i*20. Its group is i/3 and its state is i%3+1. For example, i=4
            // gives group 1 (render), state 2, and array index 1.
            for (int i = 0; i < 9; ++i)
            {
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.UriSource = new Uri(path);
                bitmap.SourceRect = new Int32Rect(i * IMAGE_CX, 0, IMAGE_CX, IMAGE_CY);
                bitmap.EndInit();

                StatisticState state = (StatisticState)(i % 3 + 1);
                m_data.SetImage(i / 3, state,
                    MakeTransparent(bitmap));
            }
        }
        /// <summary>
        /// Turns pure white into transparency. Paletted images get their first white palette entry
        /// replaced; Bgra32 images get alpha 0 on white pixels. Other formats are returned
        /// unchanged.
        /// </summary>
        BitmapSource MakeTransparent(BitmapSource source)
        {
            // Rounds the row's bit count up to whole bytes. For example, 20 pixels at 4 bits per
            // pixel gives (80+7)/8 = 10 bytes.
            int rawStride = (source.Format.BitsPerPixel * source.PixelWidth + 7) / 8;
            byte[] rawImage = new byte[rawStride * source.PixelHeight];
            source.CopyPixels(rawImage, rawStride, 0);

            if (source.Palette != null)
            {
                // Find and replace transparent color with black.
                var colors = source.Palette.Colors;
                for (int i = 0; i < colors.Count; ++i)
                {
                    var c = colors[i];
                    if (c.R == 255 && c.G == 255 && c.B == 255)
                    {
                        // Copies the palette before editing. The new bitmap is created at 96 DPI
                        // with the same pixel data.
                        colors = colors.ToList();
                        colors[i] = new Color { R = 0, B = 0, G = 0, A = 0 };

                        return BitmapSource.Create(source.PixelWidth, source.PixelHeight, 96, 96,
                            source.Format, new BitmapPalette(colors), rawImage, rawStride);
                    }
                }
            }

            // A paletted image with no white entry also exits here, since only Bgra32 pixels are
            // edited below.
            if (source.Format != PixelFormats.Bgra32)
            {
                return source;
            }

            for (int i = 0; i < source.PixelHeight; i++)
            {
                for (int j = 0; j < source.PixelWidth; j++)
                {
                    // Alpha channel
                    int n = rawStride * i + 4 * j;
                    byte B = rawImage[n + 0];
                    byte G = rawImage[n + 1];
                    byte R = rawImage[n + 2];
                    byte A = rawImage[n + 3];

                    // Replace transparent pixel with alpa=0
                    if (R == 255 && G == 255 && B == 255)
                    {
                        n = rawStride * i + 4 * j;
                        rawImage[n + 3] = (byte)0;
                        continue;
                    }
                }
            }

            return BitmapSource.Create(source.PixelWidth, source.PixelHeight, 96, 96,
                source.Format, null, rawImage, rawStride);
        }
    }
}
