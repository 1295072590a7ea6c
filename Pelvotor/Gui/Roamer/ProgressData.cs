/*
 * Holds the progress state a dialog binds to, fed by handlers that are subscribed to the
 * application's progress events. Updating turns fractions into percentages rounded to two
 * decimals, BeginSubOp and EndSubOp count nested sub-operations to drive HasSubProgress, and
 * MessageReport and BeginSubOp set the secondary text. BeginSubOp and Updating pass the event's
 * Progress to Tick, which keeps the first one seen so that Cancel, called from the dialog, can
 * cancel it. A Progress that arrives after Cancel is cancelled as soon as Tick sees it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Controls;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    class ProgressData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private Progress _progress = null;
        private float _overallProgress = 0;
        private float _subProgress = 0;

        public float OverallProgress
        {
            get { return _overallProgress; }
            set
            {
                // Rounding to two decimals means, for example, that 45.678 and 45.681 both store
                // 45.68, so the second value raises no PropertyChanged.
                float nv = (float)Math.Round(value, 2);
                if (nv != _overallProgress)
                {
                    _overallProgress = nv;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("OverallProgress"));
                    }
                }
            }
        }

        public float SubProgress
        {
            get { return _subProgress; }
            set
            {
                float nv = (float)Math.Round(value, 2);
                if (nv != _subProgress)
                {
                    _subProgress = nv;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("SubProgress"));
                    }
                }
            }
        }

        private string _message = "";
        private string _subMessage = "";

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                // Null is stored as an empty string, so bindings never see null. Unlike the
                // numeric properties, every set raises PropertyChanged, even when the text is
                // unchanged.
                if (_message == null)
                {
                    _message = "";
                }
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Message"));
                }
            }
        }

        public string SubMessage
        {
            get { return _subMessage; }
            set
            {
                _subMessage = value;
                if (_subMessage == null)
                {
                    _subMessage = "";
                }
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SubMessage"));
                }
            }
        }

        /// <summary>
        /// Nesting depth of sub-operations: incremented by BeginSubOp and decremented by EndSubOp.
        /// </summary>
        private int _subLevels = 0;

        public bool HasSubProgress
        {
            get { return _subLevels > 0; }
        }

        public bool Canceled
        {
            get;
            private set;
        }

        public void BeginSubOp(object sender, ProgressSubOperationBeganEventArgs e)
        {
            _subLevels++;
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("HasSubProgress"));
            }

            // Captures this Progress if none is held yet, and cancels it at once if Cancel was
            // already requested.
            this.Tick(e.Progress);
            this.SubMessage = e.Message;
        }

        public void EndSubOp(object sender, ProgressSubOperationEndedEventArgs e)
        {
            _subLevels--;
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("HasSubProgress"));
            }
        }

        public void Updating(object sender, ProgressUpdatingEventArgs e)
        {
            Tick(e.Progress);
            // Fractions are scaled to percentages, so 0.5 is stored as 50.
            OverallProgress = (float)e.OverallFractionDone * 100.0f;
            SubProgress = (float)e.SubOperationFractionDone * 100.0f;
            e.Handled = true;
        }

        public void MessageReport(object sender, ProgressMessageReportingEventArgs e)
        {
            SubMessage = e.Message;
            e.Handled = true;
        }

        public void Cancel()
        {
            Canceled = true;
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("Canceled"));
            }

            // The reference is cleared before Cancel is called, so the next Tick picks up whatever
            // Progress arrives and cancels that one too.
            if (_progress != null)
            {
                Progress temp = _progress;
                _progress = null;
                temp.Cancel();
            }
        }

        //Private:
        private void Tick(Progress p)
        {
            // Only the first Progress is kept; later ones are ignored until Cancel clears the
            // field.
            if (_progress == null)
            {
                _progress = p;
            }
            if (Canceled)
            {
                if (_progress != null)
                {
                    _progress.Cancel();
                }
            }
        }
    }
}
