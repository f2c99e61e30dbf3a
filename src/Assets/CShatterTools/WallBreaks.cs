using System.Collections.Generic;
using UnityEngine;

namespace CShatterSpace
{
    // A group of pieces that flies off as one; soon after, it breaks up into its pieces (items), which fly on
    // with its speed and the tool's force.
    public class WallBreaks : WallBreak
    {
        public CShatterTool tools;
        public List<WallBreak> items = new List<WallBreak>();

        void Awake()
        {
            lifeTime = .5f;
        }

        protected override void Finish()
        {
            Rigidbody body = GetComponent<Rigidbody>();
            foreach (WallBreak item in items)
            {
                item.transform.parent = null;
                item.transform.localScale = Vector3.one;
                item.gameObject.SetActive(true);
                tools.BreaksAddPhysics(item);
                if (body != null)
                {
                    item.GetComponent<Rigidbody>().velocity += body.velocity;
                }
            }
            items.Clear();
            base.Finish();
        }
    }
}
