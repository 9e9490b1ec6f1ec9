// Stand-in for the control suite's images shown beside a tree node.
using System;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinTree
{
    public class ImagesCollection : List<object>, IDisposable
    {
        public void Dispose()
        {
            Clear();
        }
    }
}
