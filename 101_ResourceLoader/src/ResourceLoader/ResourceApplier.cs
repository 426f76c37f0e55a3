/*
 * Applies the resources embedded in a target object's assembly to the target and to the objects
 * held in its fields, at run time. It first looks for a .resources stream for the current culture,
 * then for the neutral one. Every entry is copied into a table that is later used only to check
 * whether a key exists. Child controls that have children get their layout suspended, then each
 * field value receives resources under a resolved name, and content-serialized lists are filled
 * item by item. The target itself is then handled under "$this", and layouts are resumed in
 * reverse order; any exception ends the method silently.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Reflection;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.IO;
using System.Resources;

namespace ResourceLoader
{
    public class ResourceApplier
    {
        public static void load_resources(object target)
        {
            try
            {
                // Suspending the target first stops layout from running after every property
                // write; the finally block resumes it even after an early return.
                if (target is Control)
                    ((Control)target).SuspendLayout();
                try
                {
                    Type targetType = target.GetType();
                    MethodInfo getter = null;
                    CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                    // Example: for type "A.B" under culture "ja-JP" the first stream tried is
                    // "A.B.ja-JP.resources", and then "A.B.resources".
                    string resourceName = string.Concat(targetType.FullName, ".", culture.Name, ".resources");
                    Stream stream = targetType.Assembly.GetManifestResourceStream(resourceName);
                    if (stream == null) stream = targetType.Assembly.GetManifestResourceStream(string.Concat(targetType.FullName, ".resources"));
                    if (stream == null) return;
                    ResourceSet resourceSet = new ResourceSet(stream);
                    IDictionaryEnumerator enumerator = resourceSet.GetEnumerator();
                    // The entries are copied only so that ContainsKey can later tell whether an
                    // indexed list key is present.
                    Hashtable entries = new Hashtable();
                    while (enumerator.MoveNext()) entries.Add(enumerator.Key, enumerator.Value);
                    if (entries.Count == 0) return;
                    FieldInfo[] fields;
                    // For components, fields are collected from the target's type up through its
                    // base classes, stopping before Component; the first pass counts them to size
                    // the array and the second pass fills it in the same order. For other objects,
                    // only fields declared on the target's own type are used.
                    if (target is Component)
                    {
                        int count = 0; Type type;
                        for (type = targetType; type != null; )
                        {
                            FieldInfo[] declared = type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                            count += declared.Length;
                            type = type.BaseType;
                            if (type == typeof(Component)) break;
                        }
                        fields = new FieldInfo[count]; count = 0;
                        for (type = targetType; type != null; )
                        {
                            FieldInfo[] declared = type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                            for (int n = 0; n < declared.Length; n++) { fields[count] = declared[n]; count++; }
                            type = type.BaseType;
                            if (type == typeof(Component)) break;
                        }
                    }
                    else fields = targetType.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                    // Controls that have children are suspended before any resources are applied,
                    // so their layout does not run while properties are being set.
                    for (int index = 0; index < fields.Length; index++)
                    {
                        FieldInfo field = fields[index];
                        if (field.FieldType.IsClass)
                        {
                            object value = field.GetValue(target);
                            if (value != null && value is Control)
                            {
                                Control control = (Control)value;
                                if (control.Controls.Count > 0) control.SuspendLayout();
                            }
                        }
                    }
                    // The manager looks resources up by the target type, with culture fallback, so
                    // it reads the same entries that were collected above.
                    ComponentResourceManager manager = new ComponentResourceManager(targetType);
                    for (int index = 0; index < fields.Length; index++)
                    {
                        FieldInfo field = fields[index];
                        // Fields marked NonSerialized and value-type fields are skipped.
                        if (field.IsNotSerialized == false && field.FieldType.IsClass)
                        {
                            object value = field.GetValue(target);
                            if (value != null)
                            {
                                // The name comes from a string Name property if there is one. If
                                // that is null or empty, it comes from a property declared on the
                                // target whose getter returns this same instance. Otherwise the
                                // field name is used. Example: field "_ok" holds a control whose
                                // Name is "" and is exposed by property "OkButton", so the keys
                                // used start with "OkButton.".
                                PropertyInfo nameProperty = value.GetType().GetProperty("Name", typeof(string)); string name = null;
                                // If the Name getter throws, name stays null and the fallbacks are
                                // used.
                                if (nameProperty != null) { try { name = (string)nameProperty.GetValue(value, null); } catch { } }
                                if (name == null || name == "")
                                {
                                    PropertyInfo[] properties = targetType.GetProperties(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                                    for (int propIndex = 0; propIndex < properties.Length; propIndex++)
                                    {
                                        getter = properties[propIndex].GetGetMethod(true);
                                        // The getter's return type must equal the value's exact
                                        // runtime type, so a property declared as a base type
                                        // never matches.
                                        if (getter != null && getter.ReturnType == value.GetType() && getter.GetParameters().Length == 0)
                                        {
                                            object propertyValue = getter.Invoke(target, null);
                                            if (propertyValue == value) { name = properties[propIndex].Name; break; }
                                        }
                                    }
                                }
                                if (name == null || name == "") name = field.Name;
                                if (name != null && name != "")
                                {
                                    // Sets each property of the value that has a "name.Property"
                                    // resource entry.
                                    manager.ApplyResources(value, name);
                                    PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(value);
                                    for (int descIndex = 0; descIndex < descriptors.Count; descIndex++)
                                    {
                                        PropertyDescriptor descriptor = descriptors[descIndex];
                                        // Only content-serialized properties, such as item
                                        // collections, are filled entry by entry.
                                        if (descriptor.SerializationVisibility == DesignerSerializationVisibility.Content)
                                        {
                                            object content = descriptor.GetValue(value);
                                            if (content is IList)
                                                for (int itemIndex = 0; itemIndex < ((IList)content).Count; itemIndex++)
                                                {
                                                    // Example: name "list1", property "Items": item 0
                                                    // uses "list1.Items", item 1 "list1.Items1", item 2
                                                    // "list1.Items2". Only items whose key exists are
                                                    // replaced, and a failed assignment is ignored.
                                                    string key = string.Concat(name, ".", descriptor.Name);
                                                    if (itemIndex > 0) key += itemIndex.ToString();
                                                    if (entries.ContainsKey(key))
                                                    {
                                                        object resource = manager.GetObject(key);
                                                        try { ((IList)content)[itemIndex] = resource; } catch { }
                                                    }
                                                }

                                        }
                                    }
                                }
                            }
                        }
                    }
                    try
                    {
                        // "$this" addresses the target's own properties; a failure here does not
                        // stop the later steps.
                        manager.ApplyResources(target, "$this");
                    }
                    catch { }
                    // The stored Size is converted to SizeF and assigned to the target as a
                    // ContainerControl.
                    if (entries.ContainsKey("$this.AutoScaleDimensions"))
                    {
                        object scale = manager.GetObject("$this.AutoScaleDimensions");
                        if (scale is Size)
                        {
                            Size size = (Size)scale;
                            ((ContainerControl)target).AutoScaleDimensions = new SizeF((float)size.Width, (float)size.Height);
                        }
                    }
                    // Controls are resumed in the reverse order of the suspend pass;
                    // ResumeLayout(false) followed by PerformLayout gives each control a single
                    // layout pass.
                    for (int index = fields.Length - 1; index >= 0; index--)
                    {
                        FieldInfo field = fields[index];
                        if (field.FieldType.IsClass)
                        {
                            object value = field.GetValue(target);
                            if (value != null && value is Control)
                            {
                                Control control = (Control)value;
                                if (control.Controls.Count > 0)
                                {
                                    control.ResumeLayout(false);
                                    control.PerformLayout();
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // The target is resumed without forcing an immediate layout.
                    if (target is Control) ((Control)target).ResumeLayout(false);
                }
            }
            catch { }
        }
    }
}
