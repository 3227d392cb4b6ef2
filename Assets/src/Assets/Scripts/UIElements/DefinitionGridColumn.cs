/*
 * Holds the inspector-editable sizing settings of one grid column, a size mode plus minimum,
 * maximum and custom widths, next to two runtime-only fields for the computed width and the
 * column's position.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.UIElements
{
    [Serializable]
    public class DefinitionGridColumn
    {
        [SerializeField]
        private SizeTypes m_Width;

        [SerializeField]
        private float m_MinWidth;

        [SerializeField]
        private float m_MaxWidth;

        [SerializeField]
        private float m_columnCustomWidth;

        /// <summary>
        /// Excluded from serialization, so it is never saved with the asset; this class never
        /// assigns it and only reads it in ToString.
        /// </summary>
        [NonSerialized]
        public float ActualWidth;

        [NonSerialized]
        public int ColumnIndex;

        /// <summary>
        /// The parameter order is size, min, custom, max, which differs from the field order, so a
        /// positional call with three numbers sets the custom width and not the maximum.
        /// </summary>
        public DefinitionGridColumn(SizeTypes size, float minWidth = 0f, float customWidth = 0f, float maxWidth = 0f)
        {
            m_Width = size;
            m_MinWidth = minWidth;
            m_MaxWidth = maxWidth;
            m_columnCustomWidth = customWidth;
        }

        public virtual SizeTypes Width
        {
            get
            {
                return m_Width;
            }
            set
            {
                // Every setter writes through SetPropertiesUtility.SetStruct by reference instead
                // of assigning the backing field directly.
                SetPropertiesUtility.SetStruct<SizeTypes>(ref m_Width, value);
            }
        }

        public virtual float MinWidth
        {
            get
            {
                return m_MinWidth;
            }
            set
            {
                SetPropertiesUtility.SetStruct<float>(ref m_MinWidth, value);
            }
        }

        public virtual float MaxWidth
        {
            get
            {
                return m_MaxWidth;
            }
            set
            {
                SetPropertiesUtility.SetStruct<float>(ref m_MaxWidth, value);
            }
        }

        public virtual float CustomWidth
        {
            get
            {
                return m_columnCustomWidth;
            }
            set
            {
                SetPropertiesUtility.SetStruct<float>(ref m_columnCustomWidth, value);
            }
        }

        /// <summary>
        /// For an Auto column laid out at 120 this gives "Auto, ActualWidth=120".
        /// </summary>
        public override string ToString()
        {
            return Width.ToString() + ", ActualWidth=" + ActualWidth;
        }
    }
}
