/*
 * Plain holder of public fields with no constructor, so unset fields stay null or zero.
 */
using System.Numerics;
using UnityEngine.UI;

namespace CommonWorkFlow
{
   public class CEventObj
    {
        public BaseBarBerInfo BarberInfo;
        public UpgradePanelUI upgradePanelUI;
        public int tableId;
        public int MapId;
        public Button targetBtn;
        /// <summary>
        /// BigInteger keeps money amounts unbounded; both amounts default to zero.
        /// </summary>
        public BigInteger beforeMoney;
        public BigInteger afterMoney;
    }
}
