/*
 * Holds the inspector-editable sizing settings of one grid row, a size mode plus minimum, maximum
 * and custom heights, next to two runtime-only fields for the computed height and the row's
 * position.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.UIElements
{
    [Serializable]
    public class DefinitionGridRow
    {
        [SerializeField]
        private SizeTypes m_rowHeight;

        [SerializeField]
        private float m_rowMinHeight;

        [SerializeField]
        private float m_rowMaxHeight;

        [SerializeField]
        private float m_rowMCustomHeight;

        /// <summary>
        /// Excluded from serialization, so it is never saved with the asset; this class never
        /// assigns it and only reads it in ToString.
        /// </summary>
        [NonSerialized]
        public float ActualHeight;

        [NonSerialized]
        public int RowIndex;

        /// <summary>
        /// Unlike the column constructor, every argument has a default, so new DefinitionGridRow()
        /// gives an Auto row with zero limits; the order is size, min, custom, max, so the third
        /// number is the custom height.
        /// </summary>
        public DefinitionGridRow(SizeTypes size = SizeTypes.Auto, float minHeight = 0f, float customHeight = 0f, float maxHeight = 0f)
        {
            m_rowHeight = size;
            m_rowMinHeight = minHeight;
            m_rowMaxHeight = maxHeight;
            m_rowMCustomHeight = customHeight;
        }

        public virtual SizeTypes Height
        {
            get
            {
                return m_rowHeight;
            }
            set
            {
                // Every setter writes through SetPropertiesUtility.SetStruct by reference instead
                // of assigning the backing field directly.
                SetPropertiesUtility.SetStruct<SizeTypes>(ref m_rowHeight, value);
            }
        }

        public virtual float MinHeight
        {
            get
            {
                return m_rowMinHeight;
            }
            set
            {
                SetPropertiesUtility.SetStruct<float>(ref m_rowMinHeight, value);
            }
        }

        public virtual float MaxHeight
        {
            get
            {
                return m_rowMaxHeight;
            }
            set
            {
                SetPropertiesUtility.SetStruct<float>(ref m_rowMaxHeight, value);
            }
        }

        public virtual float CustomHeight
        {
            get
            {
                return m_rowMCustomHeight;
            }
            set
            {
                SetPropertiesUtility.SetStruct<float>(ref m_rowMCustomHeight, value);
            }
        }

        public override string ToString()
        {
            return Height.ToString() + ", ActualHeight=" + ActualHeight;
        }
    }
}
