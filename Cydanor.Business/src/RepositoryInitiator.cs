/*
 * Resolves a repository interface to a new concrete instance by name. The static constructor maps
 * the simple names of three repository interfaces to full class names under Constants.NAMESPACE,
 * and Instance looks up T's name in that map, loads the type and constructs it. Because the class
 * is generic, each closed type such as RepositoryInitiator<IInstituteRepository> runs its own
 * static constructor and holds its own copy of these fields.
 */
namespace Cydanor.Business
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    public static class RepositoryInitiator<T>
    {
        static RepositoryInitiator()
        {
            IsAllReal = true;
            TargetNameSpace = Constants.NAMESPACE;
            Dictionary<string, string> factory = new Dictionary<string, string>();

            factory.Add(typeof(IUserRepository).Name, $"{ TargetNameSpace }.UserRepository");
            factory.Add(typeof(IInstituteRepository).Name, $"{TargetNameSpace}.InstituteRepository");
            factory.Add(typeof(IBusTrackingRepository).Name, $"{TargetNameSpace}.BusTrackingRepository");

            ObjectFactory = factory;
        }

        public static T Instance
        {
            // Returns a fresh object on every read. Type.GetType with a namespace-qualified name
            // and no assembly searches only the assembly containing this code and the core
            // library, and Activator.CreateInstance needs a public parameterless constructor.
            get { return (T)Activator.CreateInstance(Type.GetType(ReadConfigValue(typeof(T).Name))); }
        }

        internal static bool? IsAllReal = true;

        internal static string TargetNameSpace;

        internal static Dictionary<string, string> ObjectFactory;
        

        internal static string ReadConfigValue(string key)
        {
            if (! ObjectFactory.ContainsKey(key))
            {
                // An unknown key gives an empty string here rather than throwing.
                return string.Empty;
            }

            return ObjectFactory[key];
        }

        internal static string SetRealOrMock(RepositoryType repositoryType)
        {
            try
            {
                // When IsAllReal has a value, it decides between the Real and Mock names. Only a
                // null IsAllReal falls back to the name of the value passed in.
                if(IsAllReal != null)
                {
                    return (((bool)IsAllReal) == true) ? RepositoryType.Real.ToString() : RepositoryType.Mock.ToString();
                }
            }
            catch(Exception e)
            {
                string location = e.StackTrace.ToString();
            }

            return repositoryType.ToString();
        }
    }
}
