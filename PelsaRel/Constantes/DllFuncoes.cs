/*
 * Holds one relative, backslash-separated DLL path as a compile-time constant.
 */
namespace PelsaRel.Constantes
{
    public static class DllFuncoes
    {
        public const string Diretorio = "DllFuncoes\\DLLFuncoesService.dll";
    }
}
