using System.Collections.Generic;
using FileOrganiser.Filters;

namespace FileOrganiser.Masks
{
    /// <summary>
    /// Must be clonable because SInfo stores a clone of each mask it receives when its clone flag
    /// is set.
    /// </summary>
    public interface IMask : System.IEquatable<IMask>, System.ICloneable
    {
        #region Props
        
        MaskFactory.EType Type { get; set; }
        
        string Name { get; set; }

        // Uniquely indentify the type
        string Code { get; set; }

        // Format data if required
        string Data { get; set; }

        // Gui Dlg
        string Dialog { get; }
        List<string> Split { get; }

        #endregion
    }
}
