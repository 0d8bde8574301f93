// Stand-in for the host's plug-in contract. The host, a main form that is not here, loads the
// classes that implement IDrawMethod, finds a draw method by its Id and calls its action.
using System;
using System.Collections.Generic;

namespace MainFormWithIterface
{
    public interface IDrawMethod
    {
        (string[] Id, Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>> action) DrawMethod();
    }
}
