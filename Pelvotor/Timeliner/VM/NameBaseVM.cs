using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Timeliner.VM
{
    /// <summary>
    /// Holds a display name that is trimmed and checked for uniqueness before it reaches the model.
    /// </summary>
    public abstract class NameBaseVM : BaseVM
    {
        private string m_name;
        private INameValidator m_validator;
        public NameBaseVM(INameValidator validator) : base("NameBaseVM") { this.m_validator = validator; }

        #region Update Model

        /// <summary>
        /// Called with a new, validated name, so that derived classes can pass it on to the Model
        /// </summary>
        /// <param name="newName"></param>
        protected abstract void UpdateNameToModel(string newName);

        /// <summary>
        /// The name of this simulation appearance - this is the model name
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set
            {
                // A blank entry is rejected by raising a notification, so the bound control shows
                // the stored name again.
                if (string.IsNullOrWhiteSpace(value))
                    OnPropertyChanged(Autodesk.Pelvotor.Gui.Utilities.PropertyUtils.GetName(() => this.Name));
                else if (value != m_name)
                {
                    // The name is trimmed before the second comparison, so "A " against a stored
                    // "A" counts as no change and reverts the text.
                    value = value.Trim();
                    if (value != m_name)
                    {
                        // With no validator, any non-blank name is accepted.
                        if (m_validator == null) // nothing to do if none exists
                            UpdateNameToModel(value);
                        else if (m_validator.NameValid(value))
                            UpdateNameToModel(value);
                        else
                            OnPropertyChanged(Autodesk.Pelvotor.Gui.Utilities.PropertyUtils.GetName(() => this.Name)); // revert back to the previous name - it is already stored in this.Name 
                    }
                    else
                        OnPropertyChanged(Autodesk.Pelvotor.Gui.Utilities.PropertyUtils.GetName(() => this.Name)); // revert back to the previous name - it is already stored in this.Name 
                }
            }
        }


        /// <summary>
        /// Sets the stored name without validation, because the model already holds it; use this
        /// for model-to-VM updates.
        /// </summary>
        protected void SetNameFromModel(string newName)
        {
            if (newName != m_name)
            {
                m_name = newName;
                OnPropertyChanged(Autodesk.Pelvotor.Gui.Utilities.PropertyUtils.GetName(() => this.Name));
            }
        }


        #endregion


    }
}
