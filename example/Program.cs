// The start: does the data manager's part and no more. It loads the plug-in into the stand-in data
// manager, makes a few objects through the plug-in's generators and prints what the property sets
// and relations compute from them.
using System;
using System.Collections.Generic;

using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;

using torneTec.EIF.Dataobject.Definitions;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            // The manager's constructor reads the EntityTypes.txt resource and the attributes of
            // every type in the assembly that holds the Application entity class, so that
            // assembly's property sets, generators and relation accessors become available.
            DataManager manager = new DataManager(typeof(torneTec.EIF.Datamanager.Application.Entities.Application).Assembly);
            // Access is the management layer, which resolves each value through property sets
            // before the kernel; BaseAccess would give the kernel values only.
            IDataAspect data = manager.Access.DataAspect;
            // The same handle is passed to every relation lookup below, as the argument that
            // relation providers and accessor constructors receive.
            Container id = new Container("Example", "Handle of the example");

            // An application with one module, whose original holds the memory that its symbol lies in.
            IObjectBase application = data.GetGenerator<IObjectBase>("torneTec_EIF_Application").Generate("Engine");
            IObjectBase module = data.GetGenerator<IObjectBase>("torneTec_EIF_SWModule").Generate("Control", "1.0", "Base", "Package");
            // Generated with the same arguments as module; the Original relation below puts it
            // under module.
            IObjectBase original = data.GetGenerator<IObjectBase>("torneTec_EIF_SWModule").Generate("Control", "1.0", "Base", "Package");
            // Symbol.Flags names only Undefined, so this flag value has to be written as a cast
            // number; 0x1004 is 4 bytes past the 0x1000 start of the memory generated next.
            IObjectBase symbol = data.GetGenerator<IObjectBase>("torneTec_EIF_Symbol").Generate("Speed", 0x1004UL, 2UL, (Symbol.Flags)0x40);
            // Memory.Flags declares no members, so zero is passed as a cast; the 8 bytes cover
            // addresses 0x1000 to 0x1007.
            IObjectBase memory = data.GetGenerator<IObjectBase>("torneTec_EIF_Memory").Generate(0x1000UL, new List<byte> { 0, 0, 0, 0, 0x34, 0x12, 0, 0 }, (Memory.Flags)0);
            IObjectBase occurrence = data.GetGenerator<IObjectBase>("torneTec_EIF_SWModule_Occurrence").Generate(new List<IObjectBase> { symbol }, 0x1004UL, 0u);

            // Add takes the child first and the parent second, so here module becomes a child of
            // application.
            data.GetRelationAccessor("torneTec_EIF_SWModule", id).Add(module, application);
            data.GetRelationAccessor("torneTec_EIF_Datahandler_Configuration_Object_Original", id).Add(original, module);
            data.GetRelationAccessor("torneTec_EIF_Symbol", id).Add(symbol, module);
            // The symbol is added under both module and original.
            data.GetRelationAccessor("torneTec_EIF_Symbol", id).Add(symbol, original);
            data.GetRelationAccessor("torneTec_EIF_Memory", id).Add(memory, original);
            data.GetRelationAccessor("torneTec_EIF_SWModule_Occurrence", id).Add(occurrence, module);

            // Each read resolves per object: the property set of the symbol's entity type, then
            // its base types in schema order, then the kernel value; ToString("X") adds no prefix,
            // hence the literal "0x".
            Console.WriteLine("Symbol MemoryValue: 0x" + data.GetDataAccessor<ulong>("MemoryValue").GetValue(symbol).ToString("X"));
            Console.WriteLine("Occurrence Name: " + data.GetDataAccessor<string>("Name").GetValue(occurrence));
            Console.WriteLine("Occurrence IsHidden: " + data.GetDataAccessor<bool>("IsHidden").GetValue(occurrence));
            // Lists the children that were added under application through the same relation name,
            // so module is listed here.
            foreach (IObjectBase applicationModule in data.GetRelationAccessor("torneTec_EIF_SWModule", id).Children(application))
            {
                Console.WriteLine("Module of " + data.GetDataAccessor<string>("Name").GetValue(application) + ": " + data.GetDataAccessor<string>("Name").GetValue(applicationModule));
            }
        }
    }
}
