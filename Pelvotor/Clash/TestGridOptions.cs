/*
 * Defines an option tree under the "tools.clash.teststab" base path that holds a width, position
 * and visibility for each of eleven grid columns, plus an expander flag and a height for the test
 * details panel. The tree is built lazily: every getter and setter goes through OptionSet, which
 * calls DefineOptions, so the first access registers the tree and later calls reuse the cached
 * set. Column accessors lowercase the column name to form keys such as "columns.status.width", so
 * callers may pass any casing. UndefineOptions drops both the registration and the cache, and the
 * next access defines the tree again.
 */
using System;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Clash
{
  using LcUOptionSet = PelvoTor.clr.LcUOptionSet;
  using LcUExOptionSet = PelvoTor.clr.LcUExOptionSet;
  using LcUOption = PelvoTor.clr.LcUOption;
  using LcUOptionSetProfile = PelvoTor.clr.LcUOptionSetNames.Profile;
  using LcUOptionSetFlag = PelvoTor.clr.LcUOptionSetNames.Flag;
  using LcUOptionSetMyFlag = PelvoTor.clr.LcUOptionSetNames.MyFlag;
	internal static class TestGridOptions
	{
		/// <summary>
		/// Because the getter goes through DefineOptions, no accessor can read a null set, whatever
		/// order the calls come in.
		/// </summary>
		private static LcUOptionSet OptionSet
		{
			get
			{
				DefineOptions();
				return m_option_set;
			}
		}

		internal static void DefineOptions()
		{
			// The null check makes repeated calls cheap and stops the tree from being defined
			// twice while a set is cached.
			if (m_option_set == null)
			{
				LcUExOptionSet testsChunk = new LcUExOptionSet();
				testsChunk.SetMyFlags(LcUOptionSetMyFlag.LCUOPTSET_MY_DONT_PROPAGATE);

				// Positions start at 1 and rise in the order the columns are defined, so testname
				// gets 1 and resolvedissues gets 11. These are the default position values.
				int position = 1;

				testsChunk.DefineSet("columns.testname", DefineOptionSet(95, position++),
					LcUOptionSetProfile.LCUOPTSET_PROF_UI, LcUOptionSetFlag.LCUOPTSET_FLAG_SAVE);
				testsChunk.DefineSet("columns.status", DefineOptionSet(85, position++),
					LcUOptionSetProfile.LCUOPTSET_PROF_UI, LcUOptionSetFlag.LCUOPTSET_FLAG_SAVE);
				testsChunk.DefineSet("columns.priority", DefineOptionSet(85, position++),
					LcUOptionSetProfile.LCUOPTSET_PROF_UI, LcUOptionSetFlag.LCUOPTSET_FLAG_SAVE);
				testsChunk.DefineSet("columns.defaultassignee", DefineOptionSet(120, position++),
					LcUOptionSetProfile.LCUOPTSET_PROF_UI, LcUOptionSetFlag.LCUOPTSET_FLAG_SAVE);
				testsChunk.DefineSet("columns.lastrun", DefineOptionSet(80, position++),
					LcUOptionSetProfile.LCUOPTSET_PROF_UI, LcUOptionSetFlag.LCUOPTSET_FLAG_SAVE);
				testsChunk.DefineSet("columns.totalissues", DefineOptionSet(90, position++),
					LcUOptionSetProfile.LCUOPTSET_PROF_UI, LcUOptionSetFlag.LCUOPTSET_FLAG_SAVE);
				testsChunk.DefineSet("columns.newissues", DefineOptionSet(80, position++),
					LcUOptionSetProfile.LCUOPTSET_PROF_UI, LcUOptionSetFlag.LCUOPTSET_FLAG_SAVE);
				testsChunk.DefineSet("columns.activeissues", DefineOptionSet(90, position++),
					LcUOptionSetProfile.LCUOPTSET_PROF_UI, LcUOptionSetFlag.LCUOPTSET_FLAG_SAVE);
				testsChunk.DefineSet("columns.reviewedissues", DefineOptionSet(110, position++),
					LcUOptionSetProfile.LCUOPTSET_PROF_UI, LcUOptionSetFlag.LCUOPTSET_FLAG_SAVE);
				testsChunk.DefineSet("columns.approvedissues", DefineOptionSet(110, position++),
					LcUOptionSetProfile.LCUOPTSET_PROF_UI, LcUOptionSetFlag.LCUOPTSET_FLAG_SAVE);
				testsChunk.DefineSet("columns.resolvedissues", DefineOptionSet(110, position++),
					LcUOptionSetProfile.LCUOPTSET_PROF_UI, LcUOptionSetFlag.LCUOPTSET_FLAG_SAVE);

				// The details panel values sit in their own chunk nested under "testdetails",
				// which gives the keys "testdetails.expander" and "testdetails.height".
				LcUExOptionSet teststabChunk = new LcUExOptionSet();

				teststabChunk.DefineBoolean("expander", true,
					LcUOptionSetProfile.LCUOPTSET_PROF_UI, LcUOptionSetFlag.LCUOPTSET_FLAG_SAVE);
				teststabChunk.DefineFloat("height", 277d,
					LcUOptionSetProfile.LCUOPTSET_PROF_UI, LcUOptionSetFlag.LCUOPTSET_FLAG_SAVE);

				testsChunk.DefineSet("testdetails", teststabChunk, LcUOptionSetProfile.LCUOPTSET_PROF_UI,
					LcUOptionSetFlag.LCUOPTSET_FLAG_SAVE);

				// The tree is registered under the base path only after it is fully built. The
				// cache field is assigned last, so an exception above leaves it null and the next
				// access tries again.
				LcUOption.DefineSet(s_options_base, testsChunk, LcUOptionSetProfile.LCUOPTSET_PROF_UI,
					LcUOptionSetFlag.LCUOPTSET_FLAG_SAVE);

				m_option_set = testsChunk;
			}
		}

		/// <summary>
		/// This works on the registered base path and leaves the cached set in place, so accessors
		/// keep using the same object.
		/// </summary>
		internal static void ResetToDefaults()
		{
			LcUOption.ResetToDefaults(s_options_base);
		}

		/// <summary>
		/// Builds one column's leaf set. Unlike the outer entries, these three values are given
		/// only the UI profile and no save flag. Every caller here leaves visible at its default of
		/// true, so each column starts visible.
		/// </summary>
		private static LcUExOptionSet DefineOptionSet(double width, int position, bool visible = true)
		{
			LcUExOptionSet chunk = new LcUExOptionSet();
			chunk.SetMyFlags(LcUOptionSetMyFlag.LCUOPTSET_MY_DONT_PROPAGATE);
			chunk.DefineFloat("width", width,
				LcUOptionSetProfile.LCUOPTSET_PROF_UI);
			chunk.DefineInt32("position", position,
				LcUOptionSetProfile.LCUOPTSET_PROF_UI);
			chunk.DefineBoolean("visible", visible,
				LcUOptionSetProfile.LCUOPTSET_PROF_UI);

			return chunk;
		}

		internal static void UndefineOptions()
		{
			// The method only acts when a set is cached. Clearing the field lets the next accessor
			// call define the tree again.
			if (m_option_set != null)
			{
				LcUOption.Undefine(s_options_base);
				m_option_set = null;
			}
		}

		/// <summary>
		/// The key comes from the lowercased name: for example, "TestName" gives
		/// "columns.testname.width". Only the eleven names defined above have options behind them.
		/// </summary>
		internal static double GetColumnWidth(string column_name)
		{
			return OptionSet.GetFloat(string.Format("columns.{0}.width", column_name.ToLowerInvariant()));
		}

		internal static bool GetColumnVisible(string column_name)
		{
			return OptionSet.GetBoolean(string.Format("columns.{0}.visible", column_name.ToLowerInvariant()));
		}

		internal static int GetColumnPosition(string column_name)
		{
			return OptionSet.GetInt32(string.Format("columns.{0}.position", column_name.ToLowerInvariant()));
		}

		/// <summary>
		/// The name is lowercased once and reused for all three keys. The position is stored from
		/// idx.
		/// </summary>
		internal static void SetColumnState(string column_name, double width, int idx, bool visible)
		{
			string normalisedColumnName = column_name.ToLowerInvariant();
			OptionSet.SetFloat(string.Format("columns.{0}.width", normalisedColumnName), width);
			OptionSet.SetInt32(string.Format("columns.{0}.position", normalisedColumnName), idx);
			OptionSet.SetBoolean(string.Format("columns.{0}.visible", normalisedColumnName), visible);
		}

		internal static bool GetExpanded()
		{
			return OptionSet.GetBoolean("testdetails.expander");
		}

		internal static void SetExpanded(bool b)
		{
			OptionSet.SetBoolean("testdetails.expander", b);
		}

		internal static double GetHeight()
		{
			return OptionSet.GetFloat("testdetails.height");
		}

		internal static void SetHeight(double d)
		{
			OptionSet.SetFloat("testdetails.height", d);
		}

		private static LcUOptionSet m_option_set = null;

		private static string s_options_base = "tools.clash.teststab";
	}
}
