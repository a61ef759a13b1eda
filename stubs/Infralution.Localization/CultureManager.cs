// Stand-in for the third-party Infralution.Localization CultureManager, which no registry serves.
// Written from the program's own calls: a component that keeps its ManagedControl's texts in the
// application's UI culture. Setting ApplicationUICulture sets the calling (UI) thread's culture and
// makes every live manager re-apply the string resources of its control and the control's named
// child components, raising BeforeUICultureChange before and UICultureChanged after.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace Infralution.Localization
{
    public class CultureManager : Component
    {
        public delegate void CultureChangedHandler(CultureInfo newCulture);
        public delegate void BeforeCultureChangeHandler();

        public event CultureChangedHandler UICultureChanged;
        public event BeforeCultureChangeHandler BeforeUICultureChange;

        public Control ManagedControl { get; set; }

        private static readonly List<WeakReference> managers = new List<WeakReference>();
        private static CultureInfo applicationUICulture;

        public CultureManager() { lock (managers) managers.Add(new WeakReference(this)); }

        public CultureManager(IContainer container) : this() { container.Add(this); }

        public static CultureInfo ApplicationUICulture
        {
            get { return applicationUICulture ?? Thread.CurrentThread.CurrentUICulture; }
            set
            {
                applicationUICulture = value;
                Thread.CurrentThread.CurrentUICulture = value;
                List<CultureManager> live = new List<CultureManager>();
                lock (managers)
                {
                    managers.RemoveAll(w => !w.IsAlive);
                    foreach (WeakReference w in managers)
                        if (w.Target is CultureManager m) live.Add(m);
                }
                foreach (CultureManager m in live)
                    m.ChangeUICulture(value);
            }
        }

        protected override void Dispose(bool disposing)
        {
            lock (managers) managers.RemoveAll(w => !w.IsAlive || w.Target == this);
            base.Dispose(disposing);
        }

        private void ChangeUICulture(CultureInfo culture)
        {
            BeforeUICultureChange?.Invoke();
            if (ManagedControl != null)
                ApplyResources(ManagedControl, culture);
            UICultureChanged?.Invoke(culture);
        }

        // Sets each string property named in the control's resources ("name.Property") to its
        // value in the given culture; "$this" is the control itself, other names its fields.
        private static void ApplyResources(Control control, CultureInfo culture)
        {
            ComponentResourceManager resources = new ComponentResourceManager(control.GetType());
            ResourceSet neutral;
            try
            {
                neutral = resources.GetResourceSet(CultureInfo.InvariantCulture, true, true);
            }
            catch (MissingManifestResourceException)
            {
                return; // a control built in code has no resources of its own
            }
            foreach (DictionaryEntry entry in neutral)
            {
                string key = (string)entry.Key;
                int dot = key.LastIndexOf('.');
                if (key.StartsWith(">>") || dot <= 0 || !(entry.Value is string))
                    continue;
                string name = key.Substring(0, dot);
                object target = name == "$this" ? control : control.GetType().GetField(name,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(control);
                PropertyInfo property = target?.GetType().GetProperty(key.Substring(dot + 1), typeof(string));
                if (property != null && property.CanWrite)
                    property.SetValue(target, resources.GetString(key, culture));
            }
        }
    }
}
