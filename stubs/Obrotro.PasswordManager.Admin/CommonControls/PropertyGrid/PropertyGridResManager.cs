// Stand-in for the common controls' property-grid resource registry (outside code): the resource
// managers, each with its string prefix, that the property grids take their texts from.
using System;
using System.Collections;
using System.ComponentModel;
using System.Resources;
using Obrotro.PasswordManager.Admin.CommonUI.Data;

namespace Obrotro.PasswordManager.Admin.CommonControls.PropertyGrid
{
    /// <summary>
    /// Keeps the resource managers registered for the property grids, in registration order.
    /// The data objects that the grids show (ValueData and the classes built on it) name their
    /// categories and descriptions by string key; a grid shows the string that the first
    /// registered manager holds for prefix + key, and the key itself when none holds one.
    /// </summary>
    public static class PropertyGridResManager
    {
        /// <summary>
        /// Each entry is a DictionaryEntry: the resource manager and its prefix.
        /// </summary>
        private static ArrayList m_registered = new ArrayList();

        /// <summary>
        /// Registers a resource manager whose strings carry the given prefix; registering the
        /// same pair again changes nothing.
        /// </summary>
        public static void Register(ResourceManager resourceManager, string prefix)
        {
            lock (m_registered)
            {
                foreach (DictionaryEntry entry in m_registered)
                {
                    if (entry.Key == resourceManager && (string)entry.Value == prefix)
                    {
                        return;
                    }
                }
                if (m_registered.Count == 0)
                {
                    TypeDescriptor.AddProvider(new LocalisingProvider(TypeDescriptor.GetProvider(typeof(ValueData))),
                        typeof(ValueData));
                }
                m_registered.Add(new DictionaryEntry(resourceManager, prefix));
            }
        }

        /// <summary>
        /// The registered text for a key, or the key when no manager holds one.
        /// </summary>
        private static string Text(string key)
        {
            if (String.IsNullOrEmpty(key))
            {
                return key;
            }
            lock (m_registered)
            {
                foreach (DictionaryEntry entry in m_registered)
                {
                    string text = ((ResourceManager)entry.Key).GetString((string)entry.Value + key);
                    if (text != null)
                    {
                        return text;
                    }
                }
            }
            return key;
        }

        #region Type descriptors of the data objects

        /// <summary>
        /// Hands out descriptors whose properties show the registered texts.
        /// </summary>
        private class LocalisingProvider : TypeDescriptionProvider
        {
            public LocalisingProvider(TypeDescriptionProvider parent)
                : base(parent)
            {
            }

            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
            {
                return new LocalisingDescriptor(base.GetTypeDescriptor(objectType, instance));
            }
        }

        private class LocalisingDescriptor : CustomTypeDescriptor
        {
            public LocalisingDescriptor(ICustomTypeDescriptor parent)
                : base(parent)
            {
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                return Localise(base.GetProperties());
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                return Localise(base.GetProperties(attributes));
            }

            private static PropertyDescriptorCollection Localise(PropertyDescriptorCollection properties)
            {
                PropertyDescriptor[] localised = new PropertyDescriptor[properties.Count];
                for (int i = 0; i < properties.Count; i++)
                {
                    localised[i] = new LocalisedProperty(properties[i]);
                }
                return new PropertyDescriptorCollection(localised, true);
            }
        }

        /// <summary>
        /// A property as it is, with its category and description looked up.
        /// </summary>
        private class LocalisedProperty : PropertyDescriptor
        {
            private PropertyDescriptor m_inner;

            public LocalisedProperty(PropertyDescriptor inner)
                : base(inner)
            {
                m_inner = inner;
            }

            public override string Category
            {
                get { return Text(m_inner.Category); }
            }

            public override string Description
            {
                get { return Text(m_inner.Description); }
            }

            public override Type ComponentType
            {
                get { return m_inner.ComponentType; }
            }

            public override bool IsReadOnly
            {
                get { return m_inner.IsReadOnly; }
            }

            public override Type PropertyType
            {
                get { return m_inner.PropertyType; }
            }

            public override TypeConverter Converter
            {
                get { return m_inner.Converter; }
            }

            public override object GetEditor(Type editorBaseType)
            {
                return m_inner.GetEditor(editorBaseType);
            }

            public override bool CanResetValue(object component)
            {
                return m_inner.CanResetValue(component);
            }

            public override object GetValue(object component)
            {
                return m_inner.GetValue(component);
            }

            public override void ResetValue(object component)
            {
                m_inner.ResetValue(component);
            }

            public override void SetValue(object component, object value)
            {
                m_inner.SetValue(component, value);
            }

            public override bool ShouldSerializeValue(object component)
            {
                return m_inner.ShouldSerializeValue(component);
            }
        }

        #endregion
    }
}
