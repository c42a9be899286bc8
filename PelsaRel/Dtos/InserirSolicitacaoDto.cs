/*
 * Request payload naming a solicitation type and the ids of the projects it covers; each instance
 * gets a fresh GUID string as Id, which outside code cannot change.
 */
using PelsaRel.Enums;
using System;
using System.Collections.Generic;

namespace PelsaRel.Dtos
{
    public class InserirSolicitacaoDto
    {
        public InserirSolicitacaoDto()
        {
            Id = Guid.NewGuid().ToString();
        }

        public string Id { get; private set; }

        public TipoSolicitacao TipoSolicitacao { get; set; }
        public IEnumerable<ProjetoSolicitacaoDto> Projetos { get; set; }
    }

    public class ProjetoSolicitacaoDto
    {
        public string IdProjeto { get; set; }
    }
}
