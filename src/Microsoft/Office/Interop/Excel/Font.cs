/*
 * Embedded Excel COM Font interface, matched by its GUID, with only Color. Color is marshalled as
 * a VARIANT, so it is typed object.
 */
namespace Microsoft.Office.Interop.Excel
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [Guid("0002084D-0000-0000-C000-000000000046")]
  [TypeIdentifier]
  public interface Font
  {
    [DispId(99)]
    object Color
    {
      [return: MarshalAs(UnmanagedType.Struct)]
      get;
      [param: In, MarshalAs(UnmanagedType.Struct)]
      set;
    }
  }
}
