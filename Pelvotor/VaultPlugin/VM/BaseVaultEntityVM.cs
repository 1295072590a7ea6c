/*
 * Base for entries shown in the vault browser tree. Subclasses supply a name and an image, while
 * the base carries selection and check state and notifies bindings through OnPropertyChanged only
 * when a value actually changes.
 */
using System;
using System.Linq.Expressions;
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.VaultPlugin.VM
{
	using App = Application.VaultPluginApplication;
	using Framework;

	using Autodesk.Pelvotor.Gui.Common.VM;
	using Autodesk.Pelvotor.Gui.Utilities;



	public abstract class BaseVaultEntityVM : BaseVM
	{

		private bool m_isSelected;
		private ObservableCollection<BaseVaultEntityVM> m_children;

		#region Constructors
		public BaseVaultEntityVM()
			: base("BaseVaultEntityVM")
		{
		}
		#endregion


		#region Public Properties
		public abstract string Name{get;}

		public virtual bool IsSelected 
		{ 
			get { return this.m_isSelected; }
			set
			{
				if (value != m_isSelected)
				{
					m_isSelected = value;
					OnPropertyChanged(PropertyUtils.GetName(() => IsSelected));
				}
			}
		}

		public virtual object DateModified
		{
			get { return string.Empty; }
		}

        /// <summary>
        /// Entries start checked.
        /// </summary>
        private bool m_checked = true;

        public virtual bool Checked
        {
            get { return m_checked; }
            set
            {
                if (value != m_checked)
                {
                    m_checked = value;
                    OnPropertyChanged(PropertyUtils.GetName(() => Checked));
                }
            }
        }

		public virtual ObservableCollection<BaseVaultEntityVM> Children
		{
			get 
			{ 
				// Created on first read, so an entry whose children are never read allocates no
				// collection.
				if (this.m_children == null)
				{
					this.m_children = new ObservableCollection<BaseVaultEntityVM>();
				}

				return this.m_children; 
			}
		}

		public abstract object ImageSource { get; }

		/// <summary>
		/// The defaults describe a non-file entry: not a file, not locked, with an empty string as
		/// modification date. Subclasses override them.
		/// </summary>
		public virtual bool IsFile
		{
			get { return false; }
		}

		public virtual Boolean Locked
		{
			get { return false; }
		}

		#endregion

	}//end of class BaseVaultEntityVM
}
