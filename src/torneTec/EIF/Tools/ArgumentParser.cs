using System;
using System.Collections;
using System.Linq;

namespace torneTec.EIF.Tools
{
    /// <summary>
    /// Matches generation arguments against the argument schemas that a generator accepts.
    /// </summary>
    public static class ArgumentParser
    {
        /// <summary>
        /// Returns the index of the first schema with as many types as there are arguments, each
        /// argument non-null and an instance of its type; -1 when no schema fits.
        /// </summary>
        public static int CheckArgumentSchema(this IList args, Type[][] schemas)
        {
            for (int i = 0; i < schemas.Length; i++)
            {
                if (schemas[i].Length == args.Count && schemas[i].Select((type, j) => type.IsInstanceOfType(args[j])).All(fits => fits))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the first argument that is a <typeparamref name="T"/>, or null.
        /// </summary>
        public static T GetObjectOfType<T>(IList args)
        {
            return args.OfType<T>().FirstOrDefault();
        }
    }
}
