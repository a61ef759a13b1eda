using System.Collections.Generic;
using FileOrganiser.Data;
using System.IO;

namespace FileOrganiser.Actions
{
    /// <summary>
    /// All lifecycle methods return a success flag except ThreadOnItem, which handles one file with
    /// its sort levels and an extra parameter passed through from the caller.
    /// </summary>
    public interface IAction
    {
        // Load an image from a resource (as long as the resource's name ends in the specified suffix)
        System.Drawing.Image GetImage(bool bSmall);

        string GetName();
        string GetDescription();

        ////////////// Action on Thread ////////////////
        // Only Cancel is thread safe so should only be altered by outside thread
        bool Cancel { get; set; }
        bool Initialise();
        bool ThreadInitialise(long lCount);
        bool Run(ActionEngine.RunDelegate run, ActionEngine.JoinDelegate join);
        void ThreadOnItem(List<ISortValue> sLevels, FileInfo fi, object oParam);
        bool ThreadDeinitialise();
        /////////////////////////////////////////////
        
        bool Deinitialise();
    }
}
