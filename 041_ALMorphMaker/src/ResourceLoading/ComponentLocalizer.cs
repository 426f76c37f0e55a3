/*
 * Applies compiled .resources data to an existing control or component at run time. It picks a
 * resource stream for the current thread culture, falling back to the neutral one, and gathers the
 * object's instance fields through its class hierarchy. Each non-null reference-type field is
 * matched to a resource key and passed to ComponentResourceManager.ApplyResources, with
 * content-serialized list properties filled item by item. The object itself is then updated under
 * the "$this" key. Layout is suspended on the object and on child containers for the whole pass
 * and resumed afterwards, and every exception is swallowed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace ResourceLoading
{
    public class ComponentLocalizer
    {
        /// <summary>
        /// Takes object rather than Control so plain Components can be localized; layout calls are
        /// made only when the argument is a Control.
        /// </summary>
        public static void load_resources(object thisform)
        {
            try {
                if (thisform is Control)
                    (thisform as Control).SuspendLayout();

                // The inner try/finally makes sure the final ResumeLayout runs on the early
                // returns below as well as on errors.
                try {
                    Type type = thisform.GetType();
                    MethodInfo dispose = null;
                    CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                    // The culture-specific name is tried first. For a type named Form1 under
                    // culture ja-JP this looks for Form1.ja-JP.resources, then Form1.resources;
                    // with neither present, nothing is applied.
                    string resname = type.FullName + "." + culture.Name + ".resources";
                    Stream resourceStream = type.Assembly.GetManifestResourceStream(resname);
                    if (resourceStream == null)
                        resourceStream = type.Assembly.GetManifestResourceStream(type.FullName + ".resources");
                    if (resourceStream == null)
                        return;

                    ResourceSet resources = new ResourceSet(resourceStream);
                    System.Collections.IDictionaryEnumerator dict = resources.GetEnumerator();
                    // Copies every entry into a table so later steps can test whether a key exists
                    // before asking the manager for it; an empty set ends the call.
                    System.Collections.Hashtable resourcesByName = new System.Collections.Hashtable();
                    while (dict.MoveNext())
                        resourcesByName.Add(dict.Key, dict.Value);
                    if (resourcesByName.Count == 0)
                        return;

                    FieldInfo[] fields;
                    // For components, fields are collected from the runtime type up through each
                    // base class, stopping before Component so its own fields are excluded. The
                    // first pass only counts them so the array can be sized, and the second fills
                    // it, most-derived type first. Other objects get only the fields declared on
                    // their own type.
                    if (thisform is Component)
                    {
                        int count = 0;
                        Type parent = type;
                        while (parent != null)
                        {
                            FieldInfo[] parret = parent.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                            count += parret.Length;
                            parent = parent.BaseType;
                            if (parent == typeof(Component))
                                break;
                        }

                        fields = new FieldInfo[count];
                        parent = type;
                        count = 0;
                        while (parent != null)
                        {
                            FieldInfo[] parret = parent.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                            for (int i = 0; i < parret.Length; i++)
                            {
                                fields[count] = parret[i];
                                count++;
                            }
                            parent = parent.BaseType;
                            if (parent == typeof(Component))
                                break;
                        }
                    }
                    else
                        fields = type.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);

                    // Suspends layout on every field holding a Control that has children, so
                    // applying positions and sizes below does not trigger repeated layout passes.
                    for (int i = 0; i < fields.Length; i++)
                    {
                        FieldInfo fi = fields[i];
                        if (fi.FieldType.IsClass)
                        {
                            object _val = fi.GetValue(thisform);
                            if (_val != null && _val is Control)
                            {
                                Control _ctl = (Control)_val;
                                if (_ctl.Controls.Count > 0)
                                    _ctl.SuspendLayout();
                            }
                        }
                    }

                    // The manager looks up values for the object's own type, while resourcesByName
                    // only serves as the index of which keys exist.
                    ComponentResourceManager manager = new ComponentResourceManager(type);
                    for (int i = 0; i < fields.Length; i++)
                    {
                        FieldInfo fi = fields[i];
                        // Fields marked [NonSerialized] are skipped, and only reference-type
                        // fields are considered.
                        if (fi.IsNotSerialized)
                            continue;
                        if (fi.FieldType.IsClass)
                        {
                            object val = fi.GetValue(thisform);
                            if (val != null)
                            {
                                // The key is chosen in order: the value's own string Name
                                // property, ignoring any exception it throws; then a declared
                                // property of this type whose parameterless getter returns exactly
                                // the value's runtime type and this same instance; finally the
                                // field name itself.
                                PropertyInfo prop = val.GetType().GetProperty("Name", typeof(string));
                                string resKey = null;
                                if (prop != null)
                                {
                                    try {
                                        resKey = (string)prop.GetValue(val, null);
                                    }
                                    catch {
                                    }
                                }
                                if (resKey == null || resKey == "") {
                                    PropertyInfo[] props = type.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                                    for (int j = 0; j < props.Length; j++) {
                                        dispose = props[j].GetGetMethod(true);
                                        if (dispose == null)
                                            continue;
                                        if (dispose.ReturnType != val.GetType())
                                            continue;
                                        if (dispose.GetParameters().Length != 0)
                                            continue;
                                        object prop_val = dispose.Invoke(thisform, null);
                                        // This is a reference comparison, so only a getter
                                        // returning the very same object supplies the key, not one
                                        // returning an equal copy.
                                        if (prop_val == val) {
                                            resKey = props[j].Name;
                                            break;
                                        }
                                    }
                                }
                                if (resKey == null || resKey == "")
                                    resKey = fi.Name; // default to full field name

                                if (resKey != null && resKey != "")
                                {
                                    manager.ApplyResources(val, resKey);

                                    // Properties serialized as Content that hold an IList are
                                    // filled per index. For key list1 and property Items, index 0
                                    // reads list1.Items, index 1 reads list1.Items1 and index 2
                                    // reads list1.Items2.
                                    PropertyDescriptorCollection props = TypeDescriptor.GetProperties(val);
                                    for (int j = 0; j < props.Count; j++)
                                    {
                                        PropertyDescriptor descriptor = props[j];
                                        if (descriptor.SerializationVisibility == DesignerSerializationVisibility.Content)
                                        {
                                            object prop_val = descriptor.GetValue(val);
                                            if (prop_val is System.Collections.IList)
                                            {
                                                for (int k = 0; k < ((System.Collections.IList)prop_val).Count; k++)
                                                {
                                                    string resKey_sub = resKey + '.' + descriptor.Name;
                                                    if (k > 0)
                                                        resKey_sub += k.ToString();
                                                    // Only indexes whose key exists are replaced, so the
                                                    // list keeps its current length and any item without
                                                    // a resource keeps its value.
                                                    if (resourcesByName.ContainsKey(resKey_sub))
                                                    {
                                                        object prop_val_sub = manager.GetObject(resKey_sub);
                                                        try {
                                                            ((System.Collections.IList)prop_val)[k] = prop_val_sub;
                                                        }
                                                        catch {
                                                            /* if the property only exposes a subset of the actual value,
                                                             * attempting to set it to the inflated resource value can fail.
                                                             */
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The object's own properties are applied after all its fields, under the
                    // "$this" key.
                    try {
                        manager.ApplyResources(thisform, "$this");
                    }
                    catch {
                        /* not strictly required to have $this as a resource */
                    }

                    // This entry is read separately and, when it holds a Size, converted to the
                    // SizeF that AutoScaleDimensions takes.
                    if (resourcesByName.ContainsKey("$this.AutoScaleDimensions")) {
                        object _objval = manager.GetObject("$this.AutoScaleDimensions");
                        if (_objval is Size)
                            (thisform as ContainerControl).AutoScaleDimensions = new SizeF((float)((Size)_objval).Width, (float)((Size)_objval).Height);
                    }

                    // Layout is resumed in reverse field order, undoing the suspension above, and
                    // each such container is laid out immediately rather than waiting for its
                    // parent.
                    for (int i = fields.Length-1; i >= 0; i--)
                    {
                        FieldInfo fi = fields[i];
                        if (fi.FieldType.IsClass)
                        {
                            object _val = fi.GetValue(thisform);
                            if (_val != null && _val is Control)
                            {
                                Control _ctl = (Control)_val;
                                if (_ctl.Controls.Count > 0) {
                                    _ctl.ResumeLayout(false);
                                    _ctl.PerformLayout();
                                }
                            }
                        }
                    }

                }
                finally {
                    // ResumeLayout(false) lifts the suspension on the object itself without
                    // performing layout at once.
                    if (thisform is Control)
                        (thisform as Control).ResumeLayout(false); // ideally, we'd want to keep any performing layout inhibited until this point...
                }
            }
            catch {}
        }
    }
}
