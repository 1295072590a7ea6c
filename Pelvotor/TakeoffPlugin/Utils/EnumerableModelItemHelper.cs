/*
 * Finds model items by instance guid. WhereInstanceGuid returns an IterateGuids, which copies the
 * guids into a de-duplicated list when enumeration starts. For each guid in turn it asks the
 * collection's single-guid WhereInstanceGuid for its first match, so at most one item is yielded
 * per distinct guid, in guid order, and unmatched guids are skipped. IterateModels works the other
 * way round: it walks the model sequence once and yields each item whose guid is still pending. It
 * removes that guid, so later items with the same guid are passed over, and the walk stops once
 * every guid has been found.
 */
using Autodesk.Pelvotor.Api;
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils {
    /// <summary>
    /// Provide a IEnumerable of ModelItem to traverse all ModelInstance with one or more InstanceGuid
    /// </summary>
    public static class EnumerableModelItemHelper {

        /// <summary>
        /// The guids are read when an enumerator is made, not here, so changes to the collection
        /// before enumeration are seen.
        /// </summary>
        public static IEnumerable<ModelItem> WhereInstanceGuid(this ModelItemEnumerableCollection models, ICollection<Guid> guids) {
            return new IterateGuids(models, guids);
        }

        class IterateModels : IEnumerable<ModelItem> {
            IEnumerable<ModelItem> m_models;
            IEnumerable<Guid> m_guids;

            public IterateModels(IEnumerable<ModelItem> models, IEnumerable<Guid> guids) {
                m_models = models;
                m_guids = guids;
            }

            public IEnumerator<ModelItem> GetEnumerator() {
                return new ModelInstanceEnumerator(this);
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
                return GetEnumerator();
            }

            class ModelInstanceEnumerator : IEnumerator<ModelItem> {
                IEnumerator<ModelItem> m_models;
                IEnumerable<Guid> m_guids;
                /// <summary>
                /// Guids not yet matched. Each enumerator, and each Reset, starts with a full copy
                /// of m_guids.
                /// </summary>
                HashSet<Guid> m_current;

                public ModelInstanceEnumerator(IterateModels iterateModels) {
                    m_models = iterateModels.m_models.GetEnumerator();
                    m_guids = iterateModels.m_guids;
                    m_current = new HashSet<Guid>(m_guids);
                }

                public ModelItem Current {
                    get { return m_models.Current; }
                }

                public void Dispose() {
                }

                object System.Collections.IEnumerator.Current {
                    get { return Current; }
                }

                public bool MoveNext() {
                    do
                    {
                        // Checked before reading further, so the scan ends as soon as the last
                        // guid is found, and at once for an empty guid set.
                        if (m_current.Count == 0) { return false; }
                        if (!m_models.MoveNext()) { return false; }
                    } while (!m_current.Contains(m_models.Current.InstanceGuid));
                    // Removing the guid makes later items with the same InstanceGuid fail the loop
                    // test. Example: items with guids A, B, A and the set {A} yield only the first
                    // A, then stop.
                    m_current.Remove(m_models.Current.InstanceGuid);
                    return true;
                }

                public void Reset() {
                    m_models.Reset();
                    m_current = new HashSet<Guid>(m_guids);
                }
            }
        }

        class IterateGuids : IEnumerable<ModelItem> {
            ModelItemEnumerableCollection m_models;
            IEnumerable<Guid> m_guids;

            public IterateGuids(ModelItemEnumerableCollection models, IEnumerable<Guid> guids) {
                m_models = models;
                m_guids = guids;
            }

            public IEnumerator<ModelItem> GetEnumerator() {
                return new ModelInstanceEnumerator(this);
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
                return GetEnumerator();
            }

            class ModelInstanceEnumerator : IEnumerator<ModelItem> {
                ModelItemEnumerableCollection m_models;
                List<Guid> m_guids;
                private int currentPos = -1;
                private ModelItem m_current_model;
                public ModelInstanceEnumerator(IterateGuids iterateGuids) {
                    m_models = iterateGuids.m_models;
                    // A HashSet is already distinct and is copied as is. Any other collection is
                    // de-duplicated through a HashSet first, so {A, B, A} becomes two guids. List
                    // order follows the HashSet's enumeration order, not the caller's.
                    if (iterateGuids.m_guids is HashSet<Guid>)
                    {
                        m_guids = new List<Guid>(iterateGuids.m_guids);
                    }
                    else
                    {
                        m_guids = new List<Guid>(new HashSet<Guid>(iterateGuids.m_guids));
                    }
                }

                public ModelItem Current {
                    get
                    {
                        // Throws before the first MoveNext and after Reset.
                        if (m_current_model == null) { throw new InvalidOperationException(); }
                        return m_current_model;
                    }
                }

                public void Dispose() {
                }

                object System.Collections.IEnumerator.Current {
                    get { return Current; }
                }

                public bool MoveNext() {
                    do
                    {
                        // Example: for guids A and B where only B matches, the first call tries A,
                        // finds nothing, moves on to B and returns it. The next call moves past
                        // the end and returns false.
                        currentPos++;
                        if (currentPos >= m_guids.Count) { return false; }
                        m_current_model = null;
                        // Only the first item for the guid is kept; break stops that query's
                        // enumeration.
                        foreach (ModelItem model in m_models.WhereInstanceGuid(m_guids[currentPos])) {
                            m_current_model = model;
                            break;
                        }
                        // An unmatched guid moves on to the next one.
                    } while (m_current_model == null);
                    return true;
                }

                public void Reset() {
                    // Rewinds to before the first guid. The guid list stays, so a reset
                    // enumeration gives the same items.
                    currentPos = -1;
                    m_current_model = null;
                }
            }
        }
    }
}
