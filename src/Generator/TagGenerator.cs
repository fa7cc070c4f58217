/*
 * Creates Tag objects through the kernel generator and sets their Name and Value from a two-string
 * argument list. Unlike the action generator, Generate1 creates an object even when the arguments
 * don't match, leaving its attributes unset in that case, so GenerateMultiple1 returns exactly
 * count objects.
 */
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;
using torneTec.EIF.Tools;
using System;
using System.Collections;
using System.Collections.Generic;

namespace torneTec.EIF.Datamanager.Application.Generator
{
    [Generator("torneTec_EIF_Tag")]
    public class TagGenerator : GeneratorBase<IObjectBase>
    {
        private Access dataKernel;
        private Access dataManagement;


        private IDataAccessor<string> iDatName;
        private IDataAccessor<string> iDatValue;

        private IGenerator<IObjectBase> iGenTag;


        /// <summary>
        /// Initialize properties and relation accessors.
        /// </summary>
        private void InitAccessors()
        {
            // Attribute accessors
            this.iDatName = this.dataKernel.DataAspect.GetDataAccessor<string>("Name");
            this.iDatValue = this.dataKernel.DataAspect.GetDataAccessor<string>("Value");

            // Relation accessors
            this.iGenTag = this.dataKernel.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_Tag");
        }

        /// <summary>
        /// Constructor. Called by the data management process.
        /// </summary>
        public TagGenerator(IInitializationInfo initInfo)
        {
            this.dataKernel = initInfo.BaseAccess;
            this.dataManagement = initInfo.Access;

            this.InitAccessors();
        }

        /// <summary>
        /// Generates a Tag.
        /// </summary>
        public IObjectBase Generate1(IList args)
        {
            var signature0 = new[] { typeof(string), typeof(string) };
            Type[][] schemas = new Type[][] { signature0 };

            IObjectBase obj = null;
            string name = "";
            string value = "";
            // Records whether the arguments matched, since generation below happens either way.
            bool argumentsValid = false;

            int schemaIndex = ArgumentParser.CheckArgumentSchema(args, schemas);
            if (schemaIndex == 0)
            {
                name = (string)args[0];
                value = (string)args[1];
                argumentsValid = true;
            }

            // Do the generation
            obj = this.iGenTag.Generate();

            if (argumentsValid)
            {
                // Set the attribute values
                this.iDatName.SetValue(obj, name);
                this.iDatValue.SetValue(obj, value);
            }

            return obj;
        }


        /// <summary>
        /// Generates the given number of the Tags.
        /// </summary>
        public override IEnumerable<IObjectBase> GenerateMultiple1(int count, IList args)
        {
            var objects = new List<IObjectBase>();
            // All tags share the same name and value because args is reused; a count of 0 or less
            // yields an empty list.
            for (int i = 0; i < count; i++)
            {
                objects.Add(this.Generate1(args));
            }
            return objects;
        }

        public override string ToString()
        {
            // Returns the same key as the Generator attribute.
            return "torneTec_EIF_Tag";
        }
    }
}
