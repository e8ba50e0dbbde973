/*
 * Keeps a graph of model connectors (Nodes) and directed links between them (Links), and raises an
 * event when either list changes. CreateLink makes a link and registers both of its end connectors
 * as nodes. DestroyLink removes only the link and leaves those nodes in place. FindLink finds a
 * link from its two ends by scanning the list.
 */
using System;
using System.Collections.Generic;
using TIME.Core;

namespace TIME.Tools.ModelExecution
{
    #region ModelConnector and ModelNetwork classes
//ML is connecting two ports
    public abstract class SystemLink
    {
        public abstract Connector from { get; }
        public abstract Connector to { get; }
        public abstract void link();
    }

    public class SystemNetwork
    {
        public LinkChanged LinkAdded;
        public LinkChanged LinkRemoved;
        public NodeChanged NodeAdded;
        public NodeChanged NodeRemoved;

        public SystemNetwork()
        {
            Links= new List<ModelLink>();
            Nodes = new List<ModelConnector>();  
        }

        public IList<ModelConnector> Nodes { get; set; }
        public IList<ModelLink> Links { get; set; }
        protected int id { get; set; }

        public void addModel(ModelConnector mc)
        {
            // The Contains check means adding a connector twice neither duplicates it nor raises
            // NodeAdded a second time.
            if (!Nodes.Contains(mc)) { Nodes.Add(mc); OnNodeAdded(mc); }
        }

        public void removeModel(ModelConnector mc)
        {
            if (Nodes.Contains(mc)) { Nodes.Remove(mc); OnNodeRemoved(mc); }
        }

        private void OnNodeRemoved(ModelConnector mc)
        {
            if (NodeRemoved != null) { NodeRemoved(mc); }
        }

        private void OnNodeAdded(ModelConnector mc)
        {
            if (NodeAdded != null) { NodeAdded(mc); }
        }

        public virtual ModelLink CreateLink( ModelConnector from, ModelConnector to )
        {
            // Links are not checked for duplicates: calling this twice with the same pair adds two
            // entries, and FindLink then returns the earlier one.
            ModelLink ml = new ModelLink( from, to );

            addModel( from );
            addModel( to );
            Links.Add( ml );
            if( LinkAdded != null ) { LinkAdded( ml ); }
            return ml;
        }

        public virtual ModelLink CreateLink( Model from, Model to )
        {
            return CreateLink( ModelConnector.connector( from ), ModelConnector.connector( to ) );
        }

        public void DestroyLink( ModelLink link )
        {
            // A null link, which FindLink gives when no pair matches, makes this return without
            // raising LinkRemoved.
            if( link == null ) { return; }
            link.Delete();

            Links.Remove( link );
            if( LinkRemoved != null ) { LinkRemoved( link ); }
        }

        public void DestroyLink( ModelConnector from, ModelConnector to )
        {
            DestroyLink( FindLink( from, to ) );
        }

        public ModelLink FindLink( ModelConnector from, ModelConnector to )
        {
            foreach( ModelLink ml in Links )
            {
                // Direction matters: a link from A to B is not found by asking for B to A.
                if( ml.from == from && ml.to == to )
                {
                    return ml;
                }
            }

            return null;
        }
    }
    #endregion
}
