using System;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
	// This class handles changesets to the options database.
	// As the user makes changes to the controls, these changes are applied to the options database.
	// Changes can be discarded in this way, by applying saved changesets.
	public class ChangeManager
	{
		private delegate void ApplyPolicy
		(
			Option													option,
			PelvoTor.clr.LcUExOptionSet			set,
			PelvoTor.clr.LcUOptionLock			olock
		);
		// A (set + policy) relationship is stored in Undo data.
		// Applying the undo involves reading back the set, and implementing the policy accordingly.
		private struct SetWithPolicy
		{
			public ApplyPolicy									m_policy;           // defines how to restore a set.
			public PelvoTor.clr.LcUExOptionSet				m_set_from;         // stores the data set in exported subgroup form.
		}
		public delegate void OptionChanged							(Option opt);

		// This callback is called whenever a change to the options DB is made.
		// The OptionsEditor passes the call back to the host so the host can respond
		// appropriately - e.g. by reloading the user profile.
		public delegate void UpdateCallback();

		// constructor
		public ChangeManager( OptionRoot root )
		{
			m_root = root;
		}
		// All changes to the options DB are encapsuled by calls to these routines
		// These allow for "undo changes" functionality
		public bool SetDataAt( Option option, Autodesk.Pelvotor.Api.VariantData data, Autodesk.Pelvotor.Gui.Logic.LogControl control )
		{
			string message;
			bool rc = SetDataAt( option, data, out message );
			if (control != null && !rc)
			{
				if (string.IsNullOrEmpty(message))
				{
					using (PelvoTor.clr.LcUOptionLock olock = new PelvoTor.clr.LcUOptionLock() )
					{
						message = string.Format(Pelvotor.Api.Application.Resources.GetStringSafe("OptionsEditor_ErrorOpt{0}"), option.GetFullyQualifiedName(olock));
					}
				}
				control.ErrorText = message;
			}
			return rc;
		}

		public bool SetDataAt( Option option, Autodesk.Pelvotor.Api.VariantData data, out string message )
		{
			string ownerpath = option.OwnerPath;
			// The undo point must exist before the write. If the write fails, the set is still
			// marked as changed, so HasChanges becomes true.
			BackupSet(option);				// create an undo point
			using ( PelvoTor.clr.LcUOptionLock olock = new PelvoTor.clr.LcUOptionLock() )
			{
				// The restart list and OptionUpdated only see successful writes; Update runs
				// either way so controls can show the rejected value.
				bool rc = SetDataAtI( option, data, ownerpath, olock, out message );
				if (rc)
				{
					OptionUpdated(option);	// Tell the host to update (i.e. cause a reload of the profile etc., if appropriate)
				}
				Update();
				return rc;
			}
		}

		// SetDatas is an optimisation - the routine performs a number of self-contained data changes
		// in one go, so for example we can avoid calls to the host to enable caching etc.
		public int SetDatas( System.Collections.Generic.KeyValuePair<Option,Autodesk.Pelvotor.Api.VariantData>[] values )
		{
			int num_set = 0;
			using ( PelvoTor.clr.LcUOptionLock olock = new PelvoTor.clr.LcUOptionLock() )
			{
				foreach (System.Collections.Generic.KeyValuePair<Option, Autodesk.Pelvotor.Api.VariantData> pair in values)
				{
					Option option = pair.Key;
					string options_path = option.OwnerPath;
					// Each pair is backed up and set on its own. A failure is not rolled back and
					// only lowers the returned count, and no per-option callback is made.
					BackupSet(option);						// create an undo point
					Autodesk.Pelvotor.Api.VariantData data = pair.Value;
					string message;
					if (SetDataAtI( option, data, options_path, olock, out message ))
					{
						++num_set;
					}
				}
				Update();
				return num_set;
			}
		}
		// Submits all options in the given subset to the given option set for updating in one go (inc seting up undo)
		public int SubmitSet( Option destSet, PelvoTor.clr.LcUExOptionSet setCopy )
		{
			int num_changed = 0;
			using ( PelvoTor.clr.LcUOptionLock olock = new PelvoTor.clr.LcUOptionLock() )
			{
				PelvoTor.clr.LcUOptionSet destSetOption = destSet.GetAsSet(olock);
				string ownerpath = destSet.GetFullyQualifiedName(olock);
				BackupSet(destSet);				// create an undo point

				int numSub = setCopy.GetNumOptions();

				for (int i = 0; i != numSub; ++i)
				{
					PelvoTor.clr.LcUOptionSet subSetCopy = setCopy.GetSubOptions(i);
					// Nested subsets are rejected with an exception, and the options already set
					// in this loop stay set.
					if (subSetCopy != null)
						throw new System.Exception("SubmitSet - subsets not supported yet");
					int dest_index = i;                  
					string name = setCopy.GetName( i );
					Autodesk.Pelvotor.Api.VariantData data = new Autodesk.Pelvotor.Api.VariantData();
					// Named entries are found in the destination by name; unnamed ones are assumed
					// to sit at the same index as in the copy.
					if (!string.IsNullOrEmpty(name))
					{
						dest_index = destSetOption.FindOption( name );
					}
					if (setCopy.GetDataValue( i, data ))
					{																		
						// A handle is built for each child so SetDataAtI can reach the destination
						// set through the parent.
						Option of = Option.CreateHandle(destSet.OwnerPath, destSet.Index, dest_index, destSet.Root);
						string message;
						if (SetDataAtI(of, data, ownerpath, olock, out message))
						{
							++num_changed;
						}
					}
				}
			}
			Update();
			return num_changed;
		}               
		// insert an entry into the given set. Returns false if the set was not an array
		public bool InsertEntry( Option setFrom, int pos )
		{             
			return DoArrayFunc( setFrom, pos, eArrayFunc.eAdd );
		}
		// remove an entry from the given set. Returns false if the set was not an array
		public bool RemoveEntry( Option setFrom, int pos )
		{
			return DoArrayFunc( setFrom, pos, eArrayFunc.eRemove );
		}

		#region Focus

		public void SetFocus( IFocusedControl control )
		{
			m_focus_control = control;
		}

		public void ClearFocus()
		{
			SetFocus(null);
		}

		public IFocusedControl GetFocus()
		{
			return m_focus_control;
		}
		#endregion
		#region Selection
		public Option SelectedOption
		{
			get
			{
				return m_editing_option;
			}
			set
			{
				m_editing_option = value;
			}
		}
		#endregion
		// flags if there are errors on this or another control - in which case buttons etc should be disabled
		public void SetIsInvalid( ControlHandle handle, bool broken )
		{
			handle.Control.ShowError = broken;
			if ( broken )
			{
				// The list holds each handle at most once, so NumInvalid counts distinct broken
				// controls.
				if (!GetIsInvalid( handle ) )
				{
					m_invalid_controls.Add( handle );
				}
				return;
			}
			else
			{
				m_invalid_controls.Remove( handle );
			}
		}
		public bool GetIsInvalid( ControlHandle handle )
		{
			int index = m_invalid_controls.IndexOf( handle );
			return index != -1;
		}
		public int NumInvalid
		{
			get
			{
				return m_invalid_controls.Count;
			}
		}
		// flags if there are unapplied changes.
		public bool HasChanges
		{
			get
			{
				return m_undo_sets.Count > 0;
			}
		}
		// Shows a warning listing the changed options that only take effect after a restart, then clears the list
		public void ShowRestartWarning()
		{
			if ( m_restart_options.Count > 0 )
			{
				string optionList = CommaList( m_restart_options.GetEnumerator() );
				NWMessageBox.Show( string.Format(Pelvotor.Api.Application.Resources.GetStringSafe("RoamerGui_OptionsRestartWarning{0}"), optionList) );
			}
			// The list is cleared even when empty, so each restart-requiring option is reported
			// once per call.
			m_restart_options.Clear();
		}

		public string InvalidControlList
		{
			get
			{
				using ( PelvoTor.clr.LcUOptionLock olock = new PelvoTor.clr.LcUOptionLock() )
				{
					System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();

					foreach ( ControlHandle handle in m_invalid_controls )
					{
						names.Add( handle.Option.GetUserName( olock ) );
					}
					return CommaList( names.GetEnumerator() );
				}
			}
		}

		#region per-option help
		// Displays help for the selected option, working up through its parent sets
		// returns true if a set handled its own help or the nearest help id was shown
		public bool DisplayPerOptionHelp()
		{
			Option ss = SelectedOption;

			if (ss == null)
				return false;
			using( PelvoTor.clr.LcUOptionLock olock = new PelvoTor.clr.LcUOptionLock() )
			{
				PelvoTor.clr.LcUOptionSet subset = ss.GetAsSet(olock);					
				// A plain data option has no set of its own, so help starts from its parent set.
				if (subset == null)
					subset       = ss.GetParentSet(olock);
				// work up the nesting looking for help
				while ( subset != null )
				{
					if ( subset.InvokeHelp() )							
						return true;
					string helpid = subset.GetHelpId();
					if ( !string.IsNullOrEmpty( helpid ) )
					{
						NWHelp.ShowHelp( NWHelp.DefaultHelpFile, helpid );
						return true;
					}
					subset = subset.GetParent();
				}
			}
			return false;
		}
		#endregion

		#region Exit
		//--------------------------------- Change Management Public API --------------------------

		// discard changes to the given option and its children (i.e. subtree)
		public void DiscardChangesTo( string path )
		{
			// The key only matches an undo entry when path names a top-level backed-up set, as
			// BackupSet always keys on such sets. Removing it keeps the current values and simply
			// forgets the snapshot.
			Option key = Option.CreateHandle(path, m_root);
			m_undo_sets.Remove(key);
			using (PelvoTor.clr.LcUOptionLock olock = new PelvoTor.clr.LcUOptionLock())
			{
				// Any invalid control whose full name contains path as a substring is cleared,
				// including ones outside the subtree whose names merely contain it.
				m_invalid_controls.RemoveAll(delegate (ControlHandle handle) { return handle.Option.GetFullyQualifiedName(olock).Contains(path); });
			}
			Update();
		}

		// flags a cancel operation, which is subtly different from discard.
		public bool Cancelling
		{
			get
			{
				return m_cancelling;
			}
			set
			{
				m_cancelling = value;
			}
		}

		// writes all changes back - updates app.profile.data, anything that needs to happen to take effect, etc
		public void ApplyChanges()
		{
			// Committing with invalid fields throws rather than returning, so callers should check
			// NumInvalid first.
			if (m_invalid_controls.Count > 0)
				throw new System.Exception("Cannot apply with errors");
			// Clearing the snapshots is the commit, since values were already written on each
			// edit.
			m_undo_sets.Clear();
			Update();			// kind of a noop as all updating happens on edit
		}

		// throws away all changes since last discard/apply
		public void DiscardChanges()
		{
			using ( PelvoTor.clr.LcUOptionLock olock = new PelvoTor.clr.LcUOptionLock() )
			{
				foreach ( System.Collections.Generic.KeyValuePair<Option,SetWithPolicy> pair in m_undo_sets )
				{
					ApplyPolicy policy = pair.Value.m_policy;
					Option option = pair.Key;                        
					PelvoTor.clr.LcUExOptionSet by_set = pair.Value.m_set_from;
					// Restores each backed-up set from its snapshot. An exception from a policy
					// leaves the remaining sets unrestored and the undo list uncleared.
					policy( option, by_set, olock );
					Update();
				}
			}
			m_undo_sets.Clear();
		}
		#endregion

		#region Undo

		// backup function for undo. This keeps the previous state of the options system ready for restoration on discard/cancel.
		public void BackupSet( Option path )
		{
			// A data change is always recorded against its owning set, and nested subsets climb
			// further, so the undo key is always a top-level set. Changing several values under
			// one set therefore yields a single snapshot.
			if ( path.IsData() )
			{
				BackupSet( path.GetParentOption() );	// changing state of an arbitrary piece of data - back up the parent
			}
			else
			{
				if ( path.ParentIndex != -1 )
				{
					BackupSet( path.GetParentOption() );		// changing state of an unscratchpad'd subset - back up the parent too.
					return;
				}
				SetWithPolicy by_set;
				// Only the first backup of a set is kept. Later edits must not overwrite it, or
				// discarding would only go back to an intermediate state.
				if ( !m_undo_sets.TryGetValue( path, out by_set ) )        // otherwise we already have it
				{
					using ( PelvoTor.clr.LcUOptionLock olock = new PelvoTor.clr.LcUOptionLock() )
					{
						by_set                               = new SetWithPolicy();
						PelvoTor.clr.LcUOptionSet set_from               = path.GetAsSet( olock ); 
						LcUOptionSetCopyFlag	flags = LcUOptionSetCopyFlag.eLocalOnly;
					
						// Arrays are restored by resizing and rewriting elements. Other sets are
						// restored value by value and keep their lock state in the snapshot.
						bool is_array                         = (set_from.GetMyFlags() & Autodesk.Pelvotor.Api.Interop.LcUOptionSetFlags.eArray) != Autodesk.Pelvotor.Api.Interop.LcUOptionSetFlags.eNone;
						if (is_array)
						{
							// store sets as individual elements, remove or add them as necessary
							by_set.m_policy                      = ApplyArrayPolicy;
						}
						else
						{
							// store sets whole, copy them all back.
							by_set.m_policy                      = ApplySetPolicy;										
							flags                                |= LcUOptionSetCopyFlag.eIncludeLock;	// save whether it is currently locked, to catch case of unlock then lock
						}
						// The snapshot is a copy taken before the caller changes anything, which
						// is why every edit path calls BackupSet before writing.
						by_set.m_set_from                        = set_from.Copy( flags );	// store snapshot of set as undo point
					
						m_undo_sets.Add( path, by_set );
					}
				}
			}
		}
		// used by ApplyArrayPolicy
		// try to restore first element in set to empty ( its empty value, so not a real restoration of data, just of structure)
		private static bool TryGenerateFirstArrayElement( PelvoTor.clr.LcUOptionSet srcSet, PelvoTor.clr.LcUExOptionSet destSet )
		{
			// Only applies when the destination has no elements, since otherwise an ordinary
			// insert should have worked.
			if ( destSet == null || destSet.GetNumOptions() != 0 )
				return false;
			PelvoTor.clr.LcUOptionSet subSet = srcSet.GetSubOptions( 0);					// we have an array - check out the 1st element
			PelvoTor.clr.LcUOptionData				data   = new PelvoTor.clr.LcUOptionData();
			if ( subSet != null )				// if its got subsets, we can copy from the source too
			{
				PelvoTor.clr.LcUExOptionSet subSetCopy = subSet.Copy();
				data.SetSubOptions( subSetCopy );
			}
			else
			{
				Autodesk.Pelvotor.Api.VariantData dataValue = new Autodesk.Pelvotor.Api.VariantData();
				srcSet.GetDataValue( 0, dataValue );
				data.SetData( dataValue );
			}
			// The added element carries the source's first value or a copy of its first subset,
			// which rests on the snapshot having at least one element.
			destSet.AddOptionCopy( data );
			// no other work needed as its a null value - we may not be able to add this value but we would not be able to add the existing value either (i.e. no worse off)
			return true;
		}
		// similar to the above but does array elements. Don't use use SetData from variant unless variant is real variant (i.e. removes subsets)
		private static void ApplyArrayPolicy( Option option, PelvoTor.clr.LcUExOptionSet src_set, PelvoTor.clr.LcUOptionLock olock )
		{
			PelvoTor.clr.LcUOptionSet dest_set = option.GetAsSet( olock );
			int numElements  = src_set.GetNumOptions();
			int existing     = dest_set.GetNumOptions();
			int difference = existing - numElements;
			if ( difference > 0 )                   // remove extra or add them
			{
				// Always removes at index numElements so the tail shrinks from the same spot; for
				// 5 existing and 3 saved elements it removes index 3 twice.
				for ( int i = 0; i != difference; ++i )
				{
					if ( !dest_set.ArrayRemove( numElements ) )
					{
						throw new System.Exception( "Can't restore state of array " + option.GetFullyQualifiedName( olock ) );               
					}
				}
			}
			else
			{
				// difference is zero or negative here, so i counts down from 0 to difference; for
				// existing 2 and numElements 5 it inserts three elements, each at the current end.
				for ( int i = 0; i != difference; --i )
				{
					if ( !dest_set.ArrayInsert( existing ) )
					{
						// Only a failed first insert into an empty array may fall back to building
						// an element from the snapshot; any later failure, or a non-empty target,
						// throws.
						if ( i != 0 || !TryGenerateFirstArrayElement( src_set, dest_set as PelvoTor.clr.LcUExOptionSet ) )
							throw new System.Exception( "Can't restore state of array " + option.GetFullyQualifiedName( olock ) );
					}
				}
			}
			// Sizes now match, so each element is restored by position. Subset elements are merged
			// with SetValues, and plain values are set by index.
			for ( int i = 0; i != numElements; ++i )
			{
				Autodesk.Pelvotor.Api.VariantData data = new Autodesk.Pelvotor.Api.VariantData();
				PelvoTor.clr.LcUOptionSet src_opt  =  src_set.GetValue( i, data );
				if ( src_opt != null )                 // subset value
				{
					PelvoTor.clr.LcUOptionSet dest_opt = dest_set.GetSubOptions( i );
					if ( dest_opt.SetValues( src_opt ) != LcUOptionSetMergeStatus.eOk )
						throw new System.Exception( "DiscardChanges: set mismatch in " + option + " element " + i );
				}
				else
				{
					if ( !dest_set.SetValue( i, data ) )
					{
						throw new System.Exception( "DiscardChanges: Data mismatch in " + option + " element " + i );
					}
				}
			}					
		}

		// restores values of items in the set, but doesn't add/remove them (hence SetData not SetValues
		private static void ApplySetPolicy( Option option, PelvoTor.clr.LcUExOptionSet src_set, PelvoTor.clr.LcUOptionLock olock )
		{									
			PelvoTor.clr.LcUOptionSet dest_set = option.GetAsSet( olock );
			int numGood      =  src_set.GetNumOptions();
			for ( int i = 0; i != numGood; ++i )
			{
				Autodesk.Pelvotor.Api.VariantData data                        = new Autodesk.Pelvotor.Api.VariantData();
				if (!src_set.GetDataValue( i, data ))
				{
					throw new System.Exception( "ApplySetPolicy - src/dest mismatch" );
				}
				string name     = src_set.GetName( i );
				if ( !dest_set.SetData( name, data ) )
				{
					throw new System.Exception( "DiscardChanges: Data mismatch in " + option + " element " + i );
				}
			}
		}
		#endregion

		#region Edit
		// implementation of InsertEntry / RemoveEntry
		private enum eArrayFunc
		{
			eAdd,
			eRemove
		}
		private bool DoArrayFunc( Option setFrom, int pos, eArrayFunc func )
		{
			// The array is backed up before the insert or remove so discarding can restore its old
			// length.
			BackupSet( setFrom );
			using ( PelvoTor.clr.LcUOptionLock olock = new PelvoTor.clr.LcUOptionLock() )
			{
				PelvoTor.clr.LcUOptionSet set               = setFrom.GetAsSet(olock );
				bool rc;
				if ( func == eArrayFunc.eAdd )
				{
					rc                             = set.ArrayInsert( pos );
				}
				else
				{
					rc                             = set.ArrayRemove( pos );
				}
				Update();
				return rc;
			}
		}  
		// Local ONLY set data function (change manager handles undo). ownerpath is the set that contains the option (parent for data, parent or
		// itself for set)
		private bool SetDataAtI( Option option, Autodesk.Pelvotor.Api.VariantData data, string ownerpath, PelvoTor.clr.LcUOptionLock olock, out string message )
		{
			PelvoTor.clr.LcUOptionSet parentSet                = option.GetParentSet( olock );
			bool rc          = parentSet.SetValue( option.Index, data, out message );
			// Only options flagged for restart are collected, by user name and without duplicates,
			// for ShowRestartWarning.
			if ( rc && ( parentSet.GetFlags( option.Index ) & Autodesk.Pelvotor.Api.Interop.LcUOptionSetFlags.eRestart ) != Autodesk.Pelvotor.Api.Interop.LcUOptionSetFlags.eNone )           // this is a poor substitute for scope checking but should work for now 
			{
				string name     = option.GetUserName(olock);
				if ( m_restart_options.IndexOf( name ) == -1 ) m_restart_options.Add( name );
			}
			return rc;
		}
		#endregion

		#region Administration
		// when the options change, the editor needs to update its controls. Set a callback so the host can tell it to do so (or can do nothing)
		public void SetUpdateCallback( UpdateCallback callback )
		{
			m_callback       = callback;
		}
		public void SetOptionChangedCallback(OptionChanged callback)
		{
			m_opt_callback = callback;
		}
		// Call the callback
		public void Update()
		{
			if ( m_callback != null )
				m_callback();
		}
		// Call the callback
		public void OptionUpdated( Option opt )
		{
			if ( m_opt_callback != null )
				m_opt_callback( opt );
		}
		// track mode
		public bool IsAdvanced
		{
			get
			{
				return m_advanced;
			}
			set
			{
				m_advanced = value;
			}
		}
		public bool ModifiedLocks
		{
			get
			{
				return ( m_locks_modified );
			}
			set
			{
				m_locks_modified = value;
			}
		}
		// return the current profile, worked out using the mode.
		public LcUOptionSetProfile CurrentProfile 
		{ 
			get 
			{ 
				// Advanced mode works against the personal profile, and normal mode against the
				// default one.
				return (IsAdvanced) ?   LcUOptionSetProfile.ePersonal : LcUOptionSetProfile.eDefault;
			} 
		}
		#endregion
		#region Private Functions
		private string CommaList(System.Collections.Generic.IEnumerator<string> enumerator)
		{
			// Empty input gives an empty string. Items are joined pairwise through a localised
			// format, so the separator comes from resources.
			string list = "";
			while (enumerator.MoveNext())
			{
				string addme = enumerator.Current;
                if (list == "")
                {
                    list = addme;
                }
                else
                {
                    list = string.Format(Pelvotor.Api.Application.Resources.GetStringSafe("RoamerGui_OptionsCommaList{0}{1}"), list, addme);
                }
			}
			return list;
		}

		#endregion
		#region Private Data
		// locates the keyboard / control focus. Used for copy / paste
		private IFocusedControl								            m_focus_control;
		private Option									                m_editing_option;
		private OptionRoot								                m_root;

		private System.Collections.Generic.Dictionary<Option, SetWithPolicy>					m_undo_sets           = new System.Collections.Generic.Dictionary<Option, SetWithPolicy>();
		private System.Collections.Generic.List<string>							m_restart_options     = new System.Collections.Generic.List<string>();
		private System.Collections.Generic.List<ControlHandle>					m_invalid_controls    = new System.Collections.Generic.List<ControlHandle>();

		private UpdateCallback								            m_callback;
		private OptionChanged                         m_opt_callback;

		// status flags
		private bool									m_cancelling;
		private bool									m_locks_modified;
		private bool									m_advanced;
		#endregion

	}
}
