/*
 * Base start point whose Initial reports success unless overridden.
 */
namespace IXVEVO.Omen.Core.Background.Basic
{
    public abstract class BaseEntry
    {
        public virtual bool Initial()
        {
            return true;
        }
    }
}
