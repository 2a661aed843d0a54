using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs each test in a fresh copy of the game, the stand-ins and the Player, loaded into a context of
/// its own, so that no static state (singletons, GameData, pools, the scene, the save) passes from one
/// test to the next. A test starts with: if (Fresh.Outside(this)) return;
/// </summary>
public static class Fresh
{
    static readonly string[] Own = { "Game", "Game.Tests", "Player", "UnityEngine", "DOTween", "DragonBones", "LitJson" };

    class Copy : AssemblyLoadContext
    {
        public Copy() : base(true) { }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return Own.Contains(name.Name) && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
        }
    }

    /// <summary>Outside a fresh copy, runs the calling test in one and returns true; inside, false.</summary>
    public static bool Outside(object test, [CallerMemberName] string method = null)
    {
        if (AssemblyLoadContext.GetLoadContext(typeof(Fresh).Assembly) != AssemblyLoadContext.Default) return false;
        Copy copy = new Copy();
        TextWriter console = Console.Out;
        try
        {
            Type type = copy.LoadFromAssemblyName(test.GetType().Assembly.GetName()).GetType(test.GetType().FullName);
            type.GetMethod(method).Invoke(Activator.CreateInstance(type), null);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            Console.SetOut(console);
            copy.Unload();
        }
        return true;
    }
}
