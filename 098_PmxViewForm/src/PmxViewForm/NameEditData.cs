/*
 * One row of a name-editing grid: DisplayName sets the column headers and Browsable(false) hides
 * CID. The edited names start empty.
 */
using System.ComponentModel;

namespace PmxViewForm
{
    /// <summary>
    /// 名前編集ビューの1行 (現在の名前と編集後の名前)
    /// </summary>
    internal class NameEditData
    {
        [DisplayName("No")]
        public int Index { get; private set; }
        [DisplayName("名前")]
        public string Name { get; private set; }
        [DisplayName("英名")]
        public string NameE { get; private set; }
        [DisplayName("変更名")]
        public string EditName { get; set; }
        [DisplayName("変更英名")]
        public string EditNameE { get; set; }

        [Browsable(false)]
        public uint CID { get; set; }

        public NameEditData(int index, string name, string nameE)
        {
            this.Index = index;
            this.Name = name;
            this.NameE = nameE;
            this.EditName = "";
            this.EditNameE = "";
        }

        /// <summary>
        /// The memberwise copy includes CID; since strings are immutable, editing the copy's names
        /// leaves the original unchanged.
        /// </summary>
        public NameEditData Clone()
        {
            return (NameEditData)this.MemberwiseClone();
        }
    }
}
