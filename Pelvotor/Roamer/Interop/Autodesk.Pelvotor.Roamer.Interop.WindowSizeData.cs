/*
 * Plain mutable holder for window sizing settings: a mode value plus three width/height pairs for
 * explicit, aspect and view sizes. Every property reads or writes its backing field directly with
 * no validation, so zero, negative or mismatched values are stored as given. Nothing here decides
 * which pair the mode selects; that is left to the code reading the object.
 */
namespace Autodesk.Pelvotor.Roamer.Interop
{
    public partial class WindowSizeData
    {
        private WindowSizeMode mode;
        /// <summary>
        /// The explicit pair is independent: setting ExplicitWidth never changes ExplicitHeight or
        /// any other field.
        /// </summary>
        private int explicitW;
        private int explicitH;
        /// <summary>
        /// The aspect pair is kept as two separate integers exactly as assigned, so 32 and 18 stay
        /// 32 and 18 rather than becoming 16 and 9.
        /// </summary>
        private int aspectW;
        private int aspectH;
        private int viewW;
        private int viewH;

        public WindowSizeMode Mode
        {
            get
            {
                return this.mode;
            }
            set
            {
                this.mode = value;
            }
        }

        public int ExplicitWidth
        {
            get
            {
                return this.explicitW;
            }
            set
            {
                this.explicitW = value;
            }
        }

        public int ExplicitHeight
        {
            get
            {
                return this.explicitH;
            }
            set
            {
                this.explicitH = value;
            }
        }

        public int AspectWidth
        {
            get
            {
                return this.aspectW;
            }
            set
            {
                this.aspectW = value;
            }
        }

        public int AspectHeight
        {
            get
            {
                return this.aspectH;
            }
            set
            {
                this.aspectH = value;
            }
        }

        public int ViewWidth
        {
            get
            {
                return this.viewW;
            }
            set
            {
                this.viewW = value;
            }
        }

        public int ViewHeight
        {
            get
            {
                return this.viewH;
            }
            set
            {
                this.viewH = value;
            }
        }
    }
}
