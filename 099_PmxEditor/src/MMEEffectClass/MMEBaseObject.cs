using System;
using SlimDX.Direct3D9;

namespace MMEEffectClass
{
    /// <summary>
    /// Common base of everything read out of an effect (parameters, techniques): the effect it
    /// belongs to and the handle that names it there.
    /// </summary>
    internal abstract class MMEBaseObject : IDisposable
    {
        /// <summary>
        /// The effect this object belongs to.
        /// </summary>
        public Effect Effect { get; private set; }

        /// <summary>
        /// The handle inside Effect; null until FromHandle succeeds and again after Dispose.
        /// </summary>
        public EffectHandle Handle { get; private set; }

        /// <summary>
        /// The name the effect gives this object, taken from its description.
        /// </summary>
        public abstract string Name { get; set; }

        public MMEBaseObject(Effect ef)
        {
            this.Effect = ef;
            this.Handle = null;
        }

        /// <summary>
        /// Takes the handle. Fails, keeping the old handle, when there is no effect or no handle;
        /// derived classes read their description and annotations after this succeeds.
        /// </summary>
        public virtual bool FromHandle(EffectHandle h)
        {
            if (this.Effect == null || h == null)
            {
                return false;
            }
            this.Handle = h;
            return true;
        }

        /// <summary>
        /// Releases the handle; the effect itself belongs to the caller and is not disposed.
        /// </summary>
        public virtual void Dispose()
        {
            if (this.Handle != null)
            {
                this.Handle.Dispose();
                this.Handle = null;
            }
        }
    }
}
