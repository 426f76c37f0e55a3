using System;
using System.Collections.Generic;
using SlimDX.Direct3D9;

namespace MMEEffectClass
{
    /// <summary>
    /// Reads the annotations attached to a parameter, technique or pass of an effect.
    /// </summary>
    internal static class MMEAnnotationLoader
    {
        /// <summary>
        /// What the handle passed to LoadAnnotations names; each kind reports its annotation count
        /// in its own description.
        /// </summary>
        public enum LoadObject
        {
            Para,
            Tec,
            Pass,
        }

        /// <summary>
        /// One annotation: its handle in the effect and its lower-cased name.
        /// </summary>
        public class AnnotationInfo
        {
            public EffectHandle Handle { get; set; }

            /// <summary>
            /// Lower-cased name; callers compare it with lower-cased keys, so annotation names
            /// match regardless of case.
            /// </summary>
            public string NameL { get; set; }
        }

        /// <summary>
        /// Returns every annotation of the object h names, in the effect's order. The handles
        /// belong to the caller, who gives them back through ReleaseAnnotationHandles.
        /// </summary>
        public static AnnotationInfo[] LoadAnnotations(Effect ef, EffectHandle h, LoadObject obj)
        {
            int count = 0;
            switch (obj)
            {
                case LoadObject.Para:
                    count = ef.GetParameterDescription(h).Annotations;
                    break;
                case LoadObject.Tec:
                    count = ef.GetTechniqueDescription(h).Annotations;
                    break;
                case LoadObject.Pass:
                    count = ef.GetPassDescription(h).Annotations;
                    break;
            }
            List<AnnotationInfo> list = new List<AnnotationInfo>(count);
            for (int i = 0; i < count; i++)
            {
                EffectHandle ah = ef.GetAnnotation(h, i);
                if (ah == null)
                {
                    continue;
                }
                // An annotation is described like a parameter; a missing name becomes "" so the
                // lower-cased key is never null.
                string name = ef.GetParameterDescription(ah).Name ?? "";
                list.Add(new AnnotationInfo { Handle = ah, NameL = name.ToLower() });
            }
            return list.ToArray();
        }

        /// <summary>
        /// Disposes the handles LoadAnnotations handed out.
        /// </summary>
        public static void ReleaseAnnotationHandles(AnnotationInfo[] ans)
        {
            if (ans == null)
            {
                return;
            }
            foreach (AnnotationInfo a in ans)
            {
                if (a.Handle != null)
                {
                    a.Handle.Dispose();
                    a.Handle = null;
                }
            }
        }
    }
}
