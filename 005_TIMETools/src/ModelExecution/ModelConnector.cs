using System.Collections.Generic;
using TIME.Core;

namespace TIME.Tools.ModelExecution
{
	using DateTime = System.DateTime;
	using TimeSpan = System.TimeSpan;

	/// <summary>
	/// Model connector holds link to all up and down links.
	/// It is generator of execution code for net.
	/// </summary>
	public class ModelConnector : Connector
	{
		protected Model _model;

		// Links linking this model to other models
		private IList<ModelLink> downLinks;
		private IList<ModelLink> upLinks;

		// dictionary Model -> ModelConnector
		private static readonly Dictionary<Model, ModelConnector> _modelToConnector
			= new Dictionary<Model, ModelConnector>();

		private string name = "";

		/// <summary>
		/// Default constructor. Normally not used.
		/// </summary>
		protected ModelConnector()
		{
			init();
		}

		/// <summary>
		/// Construct a ModelConnector for a given model.
		/// </summary>
		/// <param name="model">wrapped model</param>
		protected ModelConnector(Model model)
		{
			init();

			// fill model references
			_model = model;

			// add to catalog
			_modelToConnector[model] = this;
		}

		/// <summary>The underlying model wrapped by this instance</summary>
		public virtual Model model
		{
			get { return _model; }
		}

		/// <summary>
		/// The internal time of a model
		/// </summary>
		public virtual DateTime simulationNow
		{
			get { return model.simulationNow; }
			set { model.simulationNow = value; }
		}

		/// <summary>
		/// The length of the time step of the model.
		/// </summary>
		public virtual TimeSpan timeStepLength
		{
			get { return model.timeStepDuration; }
			set { model.timeStepDuration = value; }
		}

		protected int id { get; set; }

		public virtual string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// List of links going down to child model.
		/// </summary>
		public IList<ModelLink> DownLinks
		{
			get { return downLinks; }
			set { downLinks = value; }
		}

		/// <summary>
		/// List of links going up to parent model.
		/// </summary>
		public IList<ModelLink> UpLinks
		{
			get { return upLinks; }
			set { upLinks = value; }
		}

		/// <summary>
		/// Inner initialization
		/// </summary>
		protected void init()
		{
			upLinks = new List<ModelLink>();
			downLinks = new List<ModelLink>();
		}

		/// <summary>
		/// Returns the ModelConnector corresponding to the passed in
		/// mode. This is the recommended way of getting ModelConnector for
		/// a given model, rather than creating a new ModelConnector instance
		/// directly.
		/// </summary>
		/// <param name="model">model to be wrapped</param>
		/// <returns>instance of model connector for the model</returns>
		public static ModelConnector connector(Model model)
		{
			if (!_modelToConnector.ContainsKey(model))
			{
				return new ModelConnector(model);
			}
			else
			{
				return _modelToConnector[model];
			}
		}

		/// <summary>
		/// Removes the link from the list.
		/// </summary>
		/// <param name="link"></param>
		internal void RemoveLink(ModelLink link)
		{
			if (link != null)
			{
				upLinks.Remove(link);
				downLinks.Remove(link);
			}
		}

		/// <summary>
		/// Adds the link to the downlinks list if it's not already present.
		/// </summary>
		/// <param name="link">link to be added if missing</param>
		internal void AddDownlink(ModelLink link)
		{
			add(downLinks, link);
		}

		/// <summary>
		/// Adds the link to the uplinks list if it's not already present.
		/// </summary>
		/// <param name="link">link to be added if missing</param>
		internal void AddUplink(ModelLink link)
		{
			add(upLinks, link);
		}

		/// <summary>
		/// Disconnect all up and down links.
		/// </summary>
		public void DisconnectAllLinks()
		{
			foreach (ModelLink link in new List<ModelLink>(upLinks))
			{
				link.Delete();
			}

			foreach (ModelLink link in new List<ModelLink>(downLinks))
			{
				link.Delete();
			}
		}

		/// <summary>
		/// Adds the link to the list if it's not already present.
		/// </summary>
		/// <param name="links">the collection of links</param>
		/// <param name="link">link to be added if missing</param>
		private static void add(IList<ModelLink> links, ModelLink link)
		{
			if (!links.Contains(link))
			{
				links.Add(link);
			}
		}

		/// <summary>
		/// Runs the model during a time step.
		/// </summary>
		public virtual void runTimeStep()
		{
			model.runTimeStep();

			RunDownLinks();
		}

		protected void RunDownLinks()
		{
			// run all down links
			foreach (ModelLink link in downLinks)
			{
				link.runTimeStep();
			}
		}
	}
}
