namespace IXVEVO.Omen.Core.Background.Basic
{
    /// <summary>
    /// What the OMEN background host loads: it creates the entry and calls Initial().
    /// </summary>
    public abstract class BaseEntry
    {
        public virtual bool Initial()
        {
            return true;
        }
    }
}
