/*
 * Lets plugins read and write the inherited model info through IPXModelInfo. Each explicit
 * property forwards straight to the base field of the same name, so there is no second copy of the
 * names to keep in step.
 */
using System;
using PmxLib;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// Model name and comment in Japanese and English, on the model info fields.
    /// </summary>
    internal class PXModelInfo : PmxModelInfo, IPXModelInfo
    {
        public PXModelInfo()
            : base()
        {
        }

        public PXModelInfo(PmxModelInfo info)
            : base(info)
        {
        }

        string IPXModelInfo.ModelName
        {
            get { return ModelName; }
            set { ModelName = value; }
        }

        string IPXModelInfo.ModelNameE
        {
            get { return ModelNameE; }
            set { ModelNameE = value; }
        }

        string IPXModelInfo.Comment
        {
            get { return Comment; }
            set { Comment = value; }
        }

        string IPXModelInfo.CommentE
        {
            get { return CommentE; }
            set { CommentE = value; }
        }

        /// <summary>
        /// The new modifier hides the base Clone. A caller holding a PXModelInfo reference gets a
        /// PXModelInfo built by the copy constructor; a call through a PmxModelInfo reference runs
        /// the base Clone instead.
        /// </summary>
        public new PXModelInfo Clone()
        {
            return new PXModelInfo(this);
        }
    }
}
