/*
 * Converts raw values, mostly WMI property values, into typed results, and returns a default
 * instead of throwing when a value is missing or can't be converted. Both GetPropertyValue
 * overloads read one property and pass it to ConvertValueToType. They differ only in what they
 * return for a null container, an empty name or a failing read. CreateTemporaryPath prepares an
 * emptied scratch folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Management;

using LorreTro.Migration.Diagnostic.ExceptionHandling;

namespace LorreTro.Migration
{
	/// <summary>
	/// Provides set of utility methods.
	/// </summary>
	internal static class Utils
	{
        public static T ConvertValueToType<T>(object result)
        {
            // A null value, such as an unset WMI property, yields default(T) without tracing.
            if (result == null)
                return default(T);

            try
            {
                if (result.GetType() == typeof(T))
                    return (T)result;

                if (typeof(T).IsEnum)
                {
                    // Enum targets are converted to their underlying integral type and then
                    // unboxed as T, so a boxed ushort 2 becomes the int-backed enum member with
                    // value 2.
                    return (T)Convert.ChangeType(result, Enum.GetUnderlyingType(typeof(T)), CultureInfo.InvariantCulture);
                }

                if (typeof(IConvertible).IsAssignableFrom(result.GetType()))
                    return (T)Convert.ChangeType(result, typeof(T), CultureInfo.InvariantCulture);

                // Only a 16-byte array makes a Guid; any other length throws and lands in the
                // catch.
                if (typeof(T) == typeof(Guid) && result.GetType() == typeof(byte[]))
                    return (T)(object)new Guid((byte[])result);
            }
            catch (Exception x)
            {
                // The policy's answer is ignored, so a failed conversion never propagates; the
                // trace is guarded so it cannot throw either.
                ExceptionPolicy.HandleException(x);
                try
                {
                    Tracer.TraceError("ConvertValueToType: Failed to convert {0} to type {1}", result, typeof(T));
                }
                catch { }
            }
            
            // Also reached when no branch matches the value and target types.
            return default(T);
        }
        
        /// <summary>
        /// Creates the folder tempPath\name, the name escaped to be a valid folder name, empty:
        /// what an earlier run left there is removed first. An empty tempPath means the system
        /// temp folder. Null when it can't be created.
        /// </summary>
        public static string CreateTemporaryPath(string tempPath, string name)
        {
            try
            {
                // For tempPath "C:\work\" and name "vm 1", this gives "C:\work\vm%201".
                string path = (string.IsNullOrEmpty(tempPath) ? Path.GetTempPath() : tempPath).TrimEnd('\\') + "\\" + Uri.EscapeDataString(name);
                if (Directory.Exists(path))
                    Directory.Delete(path, true);
                Directory.CreateDirectory(path);
                return path;
            }
            catch (Exception x)
            {
                if (ExceptionPolicy.HandleException(x))
                    throw;
            }
            return null;
        }

        public static T GetPropertyValue<T>(ManagementBaseObject container, string propertyName)
        {
            if (container == null || string.IsNullOrEmpty(propertyName))
                return default(T);

            try
            {
                return ConvertValueToType<T>(container.GetPropertyValue(propertyName));
            }
            catch (Exception x)
            {
                ExceptionPolicy.HandleException(x);
            }
            return default(T);
        }

        public static T GetPropertyValue<T>(ManagementBaseObject container, string propertyName, T defaultValue)
        {
            if (container == null || string.IsNullOrEmpty(propertyName))
                return defaultValue;


            try
            {
                // defaultValue covers only a null container, an empty name or a failing read; a
                // null or unconvertible property still returns default(T).
                return ConvertValueToType<T>(container.GetPropertyValue(propertyName));
            }
            catch (Exception x)
            {
                ExceptionPolicy.HandleException(x);
            }

            return defaultValue;
        }
    }
}
