/*
 * Keeps an ordered list of AppGroupData items on top of CollectionBase, with typed add, insert,
 * remove, search and copy methods that pass through to the inner list. A nested enumerator wraps
 * the base enumerator, so foreach yields AppGroupData without casts.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Obrotro.PasswordManager.UI.DataObject
{
    [System.Serializable()]
    class AppGroupDataCollection : CollectionBase
    {
        #region Constructors
        public AppGroupDataCollection() : base()
        {
        }
        /// <summary>
        /// Adds each item of source in the same order; a null source throws when source.Count is
        /// read.
        /// </summary>
        public AppGroupDataCollection(AppGroupDataCollection source)
            : this()
        {
            for (int i = 0; i < source.Count; i++)
            {
                List.Add(source[i]);
            }
        }
        #endregion

        #region Indexers
        /// <summary>
        /// An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the inner list.
        /// </summary>
        public AppGroupData this[int index]
        {
            set { List[index] = value; }
            get { return (AppGroupData)List[index]; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the position the item took, so the first item added to an empty collection gets
        /// 0.
        /// </summary>
        public virtual int Add(AppGroupData item)
        {
            return List.Add(item);
        }
        /// <summary>
        /// Each item goes through Add one at a time, so an override of Add sees every one of them.
        /// </summary>
        public virtual void AddRange(AppGroupData[] item)
        {
            for (int i = 0; i < item.Length; i++)
            {
                Add(item[i]);
            }
        }
        public virtual void AddRange(AppGroupDataCollection item)
        {
            for (int i = 0; i < item.Count; i++)
            {
                Add(item[i]);
            }
        }
        public virtual void Insert(int index, AppGroupData item)
        {
            List.Insert(index, item);
        }
        /// <summary>
        /// The base list throws ArgumentException when the item is not present.
        /// </summary>
        public virtual void Remove(AppGroupData item)
        {
            List.Remove(item);
        }
        public bool Contains(AppGroupData item)
        {
            return List.Contains(item);
        }
        /// <summary>
        /// Matches with Equals and returns -1 when no item matches.
        /// </summary>
        public int IndexOf(AppGroupData item)
        {
            return List.IndexOf(item);
        }
        public void CopyTo(AppGroupData[] array, int index)
        {
            List.CopyTo(array, index);
        }
        /// <summary>
        /// This hides the base GetEnumerator, so foreach over this type uses the typed enumerator;
        /// changing the collection during the loop makes MoveNext throw InvalidOperationException.
        /// </summary>
        public EnumeratorOfAppGroupData GetEnumerator()
        {
            return new EnumeratorOfAppGroupData(this);
        }
        #endregion

        #region Enumerator
        public class EnumeratorOfAppGroupData : IEnumerator
        {
            private IEnumerator m_enum;

            public EnumeratorOfAppGroupData(AppGroupDataCollection coll)
            {
                m_enum = ((IEnumerable)coll).GetEnumerator();
            }
            public AppGroupData Current
            {
                get { return (AppGroupData)m_enum.Current; }
            }
            #region IEnumerator Members
            public bool MoveNext()
            {
                return m_enum.MoveNext();
            }
            public void Reset()
            {
                m_enum.Reset();
            }
            #endregion
            #region IEnumerator Members

            /// <summary>
            /// These explicit members pass through to the same inner enumerator as the public ones,
            /// so both give the same results.
            /// </summary>
            object IEnumerator.Current
            {
                get { return m_enum.Current; }
            }

            bool IEnumerator.MoveNext()
            {
                return m_enum.MoveNext();
            }

            void IEnumerator.Reset()
            {
                m_enum.Reset();
            }

            #endregion
        }
        #endregion
    }
}
