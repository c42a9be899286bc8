/*
 * Holds one file's record: id, program id, full name, folder, version, hash and in-memory
 * contents. Because it is a mutable value type, a copy gets its own fields but shares the same
 * MemoryStream reference.
 */
using System.IO;

namespace PelsaRel.Functions
{
    public struct InfoArquivo
    {
        public long Id;
        public long IdPrograma;
        public string NomeCompleto;
        public string Diretorio;
        public string Versao;
        public string HashArquivo;
        public MemoryStream Arquivo;

        public InfoArquivo(long id, long idPrograma, string nomeCompleto, string diretorio, string versao, string hashArquivo, MemoryStream arquivo)
        {
            Id = id;
            IdPrograma = idPrograma;
            NomeCompleto = nomeCompleto;
            Diretorio = diretorio;
            Versao = versao;
            HashArquivo = hashArquivo;
            Arquivo = arquivo;
        }
    }
}
