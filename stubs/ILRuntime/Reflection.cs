// Stand-in for the ILRuntime.Reflection namespace, which the CLR bindings import and use nothing from.
namespace ILRuntime.Reflection
{
    file static class Placeholder
    {
    }
}
