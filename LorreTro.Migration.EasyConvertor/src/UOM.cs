/*
 * Size units KB, MB and GB as ascending values 0 to 2.
 */
namespace LorreTro.Migration.EasyConvertor
{
    internal enum UOM
    {
        KB = 0,
        MB = 1,
        GB = 2
    }
}
