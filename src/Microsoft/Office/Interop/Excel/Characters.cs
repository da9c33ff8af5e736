/*
 * Embedded Excel COM type, matched by its GUID. It exposes only the Font of a character run, read
 * through IDispatch.
 */
namespace Microsoft.Office.Interop.Excel
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComImport]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [Guid("00020878-0000-0000-C000-000000000046")]
  [TypeIdentifier]
  public interface Characters
  {
    [DispId(146)]
    Font Font
    {
      [return: MarshalAs(UnmanagedType.Interface)]
      get;
    }
  }
}
