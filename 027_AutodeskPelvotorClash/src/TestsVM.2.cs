using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Windows.Threading;

using Autodesk.Pelvotor.Gui;

using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;

using CommonServiceLocator;

using Unity;
using System.Windows;

namespace Autodesk.Pelvotor.Clash
{
	// events

	public class TestIgnoreRulesChanged : CompositePresentationEvent<ClashTestVM> { }

	public class TestsListChanged : CompositePresentationEvent<IEnumerable<ClashTestVM>> { }

	/// <summary>
	/// Orders tests by priority with priority zero treated as lowest, so it sorts after every set
	/// priority when ascending.
	/// </summary>
	class PriorityTestComparer : IComparer<object>
	{
		public int Compare(object x, object y)
		{
			if (x is ClashTestVM testx && y is ClashTestVM testy)
			{
				int priorityx = (int)testx.Priority.Value;
				int priorityy = (int)testy.Priority.Value;

				// priority zero should come last in ascending order
				if (priorityx == 0)
				{
					// Mapping zero to int.MaxValue puts it last; a real priority equal to
					// int.MaxValue would then tie with it.
					priorityx = int.MaxValue;
				}

				if (priorityy == 0)
				{
					priorityy = int.MaxValue;
				}

				return priorityx.CompareTo(priorityy);
			}

			// Values that are not both tests fall back to ordinal comparison of their text.
			return x.ToString().CompareTo(y.ToString());
		}
	}
}
