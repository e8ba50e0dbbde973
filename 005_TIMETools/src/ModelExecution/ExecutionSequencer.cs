using System.Collections.Generic;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// Orders the models of a network so that each runs after the models linked up to it
    /// </summary>
    public class ExecutionSequencer
    {
        /// <summary>
        /// The nodes, each after all the nodes of its up links; otherwise in their given order.
        /// Throws a SequencerException when the links form a loop.
        /// </summary>
        public ModelConnector[] executionOrder(IList<ModelConnector> nodes)
        {
            List<ModelConnector> order = new List<ModelConnector>();
            List<ModelConnector> waiting = new List<ModelConnector>(nodes);
            while (waiting.Count > 0)
            {
                ModelConnector ready = waiting.Find(node => upstreamDone(node, waiting));
                if (ready == null)
                {
                    throw new SequencerException("The model links form a loop: no execution order exists");
                }
                order.Add(ready);
                waiting.Remove(ready);
            }
            return order.ToArray();
        }

        private static bool upstreamDone(ModelConnector node, List<ModelConnector> waiting)
        {
            foreach (ModelLink link in node.UpLinks)
            {
                if (waiting.Contains(link.from))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
