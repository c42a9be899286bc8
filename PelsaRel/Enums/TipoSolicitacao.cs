/*
 * Three request kinds with implicit values 0, 1 and 2.
 */
namespace PelsaRel.Enums
{
    public enum TipoSolicitacao
    {
        Atualizacao,
        Exclusao,
        Adicionar
    }
}
