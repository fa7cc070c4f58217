namespace torneTec.EIF.Datamanager.Application.Generator
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;

    using TorneTec.Hbc.Data;
    using TorneTec.Hbc.Data.Management;
    using TorneTec.Hbc.Data.Helpers.Misc;

    using torneTec.EIF.Action;

    using torneTec.EIF.Tools;
    
    
    /// <summary>
    /// Generator for the <em>ActionGroup</em> entity.
    /// </summary>
    public class ActionGroupGenerator : GeneratorBase<IObjectBase>
    {
        #region private object fields
        private Access dataKernel;

        private IDataAccessor<string> datName;

        private IGenerator<IObjectBase> generator;

        private IGenerator<IObjectBase> genAction;
        
        private IRelationAccessor relAction;

        private IObjectBase follower;

        private IObjectBase parent;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionGroupGenerator" /> class.
        /// </summary>
        /// <param name="dataKernel">
        /// The dataKernel data access object.
        /// </param>
        /// <param name="parent">
        /// The parent of the generated action group.
        /// </param>
        /// <param name="follower">
        /// The object following the generated action group in its predecessor relation.
        /// </param>
        public ActionGroupGenerator(Access dataKernel, IObjectBase parent, IObjectBase follower)
        {
            this.dataKernel = dataKernel;
            this.follower = follower;
            this.parent = parent;
            this.InitAccessors();
        }

        /// <summary>
        /// Initializes the accessors.
        /// </summary>
        private void InitAccessors()
        {
            this.datName = this.dataKernel.DataAspect.GetDataAccessor<string>("Name");
            this.generator = this.dataKernel.DataAspect.GetGenerator<IObjectBase>("ActionGroup");
            this.genAction = this.dataKernel.DataAspect.GetGenerator<IObjectBase>("Action");
            this.relAction = this.dataKernel.DataAspect.GetRelationAccessor("ActionGroupToAction");
        }
        #endregion

        #region Generation methods
        /// <summary>
        /// Generates a single instance. The given arguments are used for the generation.
        /// </summary>
        /// <param name="args">
        /// The generation arguments.
        /// </param>
        /// <returns>
        /// The newly generated action group element.
        /// </returns>
        public IObjectBase Generate1(IList args)
        {
            var sig1 = new[] { typeof(string) };
            var sig2 = new[] { typeof(string), typeof(XmlNodeList) };
            var sig3 = new[] { typeof(string), typeof(XmlNodeList), typeof(IFFunctionProcessor) };
            var fsig = new[] { sig1, sig2, sig3 };
            IObjectBase actionGroup, action;
            string name;
            XmlNodeList nodes;
            // Schemas are tried as listed: a name alone, a name with XML nodes, or those plus a
            // function processor.
            int sigNr = ArgumentParser.CheckArgumentSchema(args, fsig);
            switch (sigNr)
            {
                // A name alone creates a group with no actions.
                case 0:
                    actionGroup = this.generator.Generate();
                    this.datName.SetValue(actionGroup, (string)args[0]);
                    return actionGroup;

                case 1:
                case 2:
                    //// get FunctionProcessor object from arguments
                    //// Function-Processor is new or taken from generation args
                    IFFunctionProcessor fp = ArgumentParser.GetObjectOfType<IFFunctionProcessor>(args);
                    // The function processor is looked up but the created instance is not kept, so
                    // nothing after this uses it.
                    if (fp == null)
                    {
                        new FunctionProcessorStandard2();
                    }

                    actionGroup = this.generator.Generate();
                    name = (string)args[0];
                    this.datName.SetValue(actionGroup, name);
                    // The second argument must be an XmlNodeList, which both matching schemas
                    // guarantee.
                    nodes = (XmlNodeList)args[1];

                    foreach (XmlNode node in nodes)
                    {
                        // Only nodes whose element name equals the group name become actions; an
                        // empty node list or no match gives a group without actions.
                        if (node.Name == name)
                        {
                            // Each matching node's text is passed as the generation argument for
                            // its action.
                            action = this.genAction.Generate(node.InnerText);
                            // The action is linked as child of the group through the
                            // ActionGroupToAction relation.
                            this.relAction.Add(action, actionGroup);
                        }
                    }
                    
                    return actionGroup;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Generates a multiple. The given arguments are used for the generation.
        /// </summary>
        /// <param name="n">
        /// The number of action groups to generate.
        /// </param>
        /// <param name="args">
        /// The generation arguments.
        /// </param>
        /// <returns>
        /// An enumeration over the newly generated action group element.
        /// </returns>
        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            List<IObjectBase> list = new List<IObjectBase>();

            // Every group gets the same name and nodes, so n calls give n groups with identical
            // actions.
            for (int i = 0; i < n; i++)
            {
                list.Add(this.Generate1(args));
            }
            
            return list;
        }
        #endregion

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return "ActionGroup";
        }
    }
}
