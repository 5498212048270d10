/*
 * Input counts as blocked while the public key list is non-empty; callers edit it directly, and a
 * duplicate key needs two removals.
 */
using System.Collections.Generic;

namespace FenleZo.Abandoned.Model.Managers
{
    // Input is blocked while any block is held.
    public class BlockInputManager : Singleton<BlockInputManager>
    {
        public readonly List<string> blocks = new List<string>();

        public bool IsBlocked
        {
            get { return blocks.Count > 0; }
        }

        public void RemoveAllBlocks()
        {
            blocks.Clear();
        }
    }
}
