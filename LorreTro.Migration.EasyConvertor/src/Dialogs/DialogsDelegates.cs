/*
 * Delegate signatures taking a context object, optionally an index, returning a bool.
 */
namespace LorreTro.Migration.EasyConvertor.Dialogs
{
    internal delegate bool HyperVActionDelegate(object context);

    internal delegate bool HyperVMultipleActionDelegate(object context, int index);
}
