using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;

/// <summary>
/// Runs a test's body as a new start of the program: the game, the stand-ins, the example and the tests
/// are loaded again into a context of their own, so no static is left over from another run.
/// </summary>
class Fresh : AssemblyLoadContext
{
	static readonly string[] own = { "Tests", "Example", "Assembly-CSharp", "Stubs" };

	protected override Assembly Load(AssemblyName name)
	{
		return Array.IndexOf(own, name.Name) < 0 ? null : LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
	}

	public static void Run(Action body)
	{
		Module module = new Fresh().LoadFromAssemblyPath(typeof(Fresh).Assembly.Location).ManifestModule;
		Type closure = body.Target.GetType();
		object target = RuntimeHelpers.GetUninitializedObject(module.ResolveType(closure.MetadataToken));
		foreach (FieldInfo field in closure.GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			target.GetType().GetField(field.Name).SetValue(target, field.GetValue(body.Target));
		}
		module.ResolveMethod(body.Method.MetadataToken).Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
	}
}
