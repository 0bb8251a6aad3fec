/*
 * A named file filter, pairing a display name with its filter text.
 */
namespace LorreTro.Migration.EasyConvertor
{
    internal struct FilterEntry
    {
        public string Name
        {
            get;
            set;
        }

        public string Filter
        {
            get;
            set;
        }
    }
}
