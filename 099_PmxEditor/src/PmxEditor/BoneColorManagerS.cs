/*
 * Creates one shared BoneColorManager the first time Class is read, calls LoadFixedColor on it
 * once, and returns that same instance on every later read.
 */
using System.Windows.Forms;
using PEPlugin.Pmd;
using PmxEditor;

namespace PmxEditor
{
    /// <summary>
    /// クラスのシングルトン実装
    /// </summary>
    static class BoneColorManagerS
    {
        static BoneColorManager m_class;
        public static BoneColorManager Class
        {
            get
            {
                if (m_class == null)
                {
                    m_class = new BoneColorManager();
                    m_class.LoadFixedColor();
                }
                return m_class;
            }
        }
    }
}
