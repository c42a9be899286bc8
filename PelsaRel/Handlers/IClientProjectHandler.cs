using PelsaRel.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PelsaRel.Handlers
{
    /// <summary>
    /// Interface que deve ser implementada para a criação do Handler responsável
    /// pelo processamento de um projeto que será atualizado.
    /// </summary>
    /// <typeparam name="T">
    /// <see cref="ClientProject"/> Projeto que é
    /// retornado da consulta da API.
    /// </typeparam>
    public interface IClientProjectHandler<T> where T : ClientProject
    {
        /// <summary>
        /// ID de rastreamento do projeto no servidor.
        /// </summary>
        Guid ProcessId { get; }

        /// <summary>
        /// Verificação se o projeto esta atualizado
        /// </summary>
        /// <param name="project">Projeto que é retornado da consulta da API.</param>
        /// <returns>Retorna True caso o projeto esta atualizado</returns>
        bool IsUpdated(T project);

        /// <summary>
        /// Salva o projeto no banco de dados
        /// </summary>
        /// <param name="project">Projeto que é retornado da consulta da API.</param>
        /// <returns>Caso tenha adiciono com sucesso retorna True</returns>
        bool SaveNewProject(T project);

        /// <summary>
        /// Executa as ações para remover o projeto do cliente.
        /// </summary>
        /// <param name="project">Projeto que é retornado da consulta da API.</param>
        void Remove(T project);

        /// <summary>
        /// Atualiza a versão do projeto na tabela LOCALPROJECT
        /// </summary>
        /// <param name="project">Projeto que é retornado da consulta da API.</param>
        /// <returns>retorna True caso não exista na tabela localproject. Este teste pode ser necessário em testes de desenvolvimento caso tenha sido feito a remoção manual do projeto.</returns>
        bool UpdateVersion(T project);

        /// <summary>
        /// Retorna versão do projeto armazenada localmente na tabela LOCALPROJECT
        /// </summary>
        /// <param name="project">Projeto que é retornado da consulta da API.</param>
        /// <returns>Retorna a versão do projeto instalado.</returns>
        string GetInstalledVersion(T project);

        /// <summary>
        /// Retorna os detalhes do projeto para ser exibido nas etapas 
        /// de de atualização.
        /// </summary>
        /// <param name="project">Projeto que é retornado da consulta da API.</param>
        string Details(T project);

        /// <summary>
        /// Executa as instruções anteriores a instalação.
        /// </summary>
        /// <param name="project">Projeto que é retornado da consulta da API.</param>
        /// <returns>Caso tenha executado sem erros retorna True.</returns>
        bool BeforeInstall(T project);

        /// <summary>
        /// Executa a instalação do projeto.
        /// </summary>
        /// <param name="project">Projeto que é retornado da consulta da API.</param>
        /// <param name="finishEvent">Evento de termino da instalação. Deve ser chamado com a confirmação do termino ou da falha no processo.</param>
        /// <param name="progress">Evento que dispara durante o processo de instalação para exibir o progresso caso exista.</param>
        void Install(T project, Action<bool,string> finishEvent, Action<string,int> progress = null);
        
        /// <summary>
        /// Reinstalls without the finish and progress callbacks; true means it succeeded.
        /// </summary>
        bool ReInstall(T project);

        /// <summary>
        /// Executa as instruções posteriores à instalação.
        /// </summary>
        /// <param name="project">Projeto que é retornado da consulta da API.</param>
        /// <returns>Caso tenha executado sem erros retorna True.</returns>
        bool AfterInstall(T project);

        /// <summary>
        /// Executa as instruções anteriores ao uninstall do projeto
        /// </summary>
        /// <param name="project">Projeto que é retornado da consulta da API.</param>
        /// <returns>Caso tenha executado sem erros retorna True.</returns>
        bool BeforeUninstall(T project);

        /// <summary>
        /// Executa as instruções de remoção do projeto.
        /// </summary>
        /// <param name="project">Projeto que é retornado da consulta da API.</param>
        void Uninstall(T project);

        /// <summary>
        /// Executa as instruções posteriores ao uninstall do projeto
        /// </summary>
        /// <param name="project">Projeto que é retornado da consulta da API.</param>
        /// <returns>Caso tenha executado sem erros retorna True.</returns>
        bool AfterUninstall(T project);

        /// <summary>
        /// Executa as instruções anteriores à atualização do projeto
        /// eg: encerrar o serviço / fechar o programa.
        /// </summary>
        /// <param name="project">Projeto que é retornado da consulta da API.</param>
        /// <returns>Caso tenha executado sem erros retorna True.</returns>
        bool BeforeUpdate(T project);
        /// <summary>
        /// Asynchronous counterpart of BeforeUpdate; the token lets the caller cancel, and the
        /// result has the same meaning as the synchronous version.
        /// </summary>
        Task<bool> BeforeUpdateAsync(T project, CancellationToken cancellationToken = default(CancellationToken));
        
        /// <summary>
        /// Executa as instruções necessárias para a atualização do projeto.
        /// eg: Parar o serviço, mover arquivos para backup, mover arquivos para a pasta do serviço, reiniciar serviço.
        /// </summary>
        /// <param name="project">Projeto que é retornado da consulta da API.</param>
        /// <param name="finishEvent">Evento de termino da atualização. Deve ser chamado com a confirmação do termino ou da falha no processo.</param>
        /// <param name="progress">Evento que dispara durante o processo de atualização para exibir o progresso caso exista.</param>
        void Update(T project, Action<bool,string> finishEvent, Action<string, int> progress = null);
        /// <summary>
        /// Asynchronous form of Update that reports success through the returned task instead of
        /// finishEvent, so no callbacks are needed.
        /// </summary>
        Task<bool> UpdateAsync(T project, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Executa as instruções posteriores à atualização do projeto.
        /// eg: deletar pasta de backup
        /// </summary>
        /// <param name="project">Projeto que é retornado da consulta da API.</param>
        /// <returns>Caso tenha executado sem erros retorna True.</returns>
        bool AfterUpdate(T project);
        /// <summary>
        /// Asynchronous form of AfterUpdate; cancellation may leave post-update cleanup incomplete.
        /// </summary>
        Task<bool> AfterUpdateAsync(T project, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Informações de validação prévio à edição do projeto.
        /// </summary>
        /// <param name="project">Projeto que é retornado da consulta da API.</param>
        /// <returns>Caso tenha executado sem erros retorna True.</returns>
        bool BeforeEdit(T project);

        /// <summary>
        /// Informações para a edição do projeto.
        /// </summary>
        /// <param name="project">Projeto que é retornado da consulta da API.</param>
        /// <param name="finishEvent">Evento de termino da instalação. Deve ser chamado com a confirmação do termino ou da falha no processo.</param>
        /// <param name="progress">Evento que dispara durante o processo de instalação para exibir o progresso caso exista.</param>
        void Edit(T project, Action<bool, string> finishEvent, Action<string, int> progress = null);

        /// <summary>
        /// Information para a edição do projeto.
        /// </summary>
        /// <param name="project">Projeto que é retornado da consulta da API.</param>
        /// <returns>Caso tenha executado sem erros retorna True.</returns>
        bool AfterEdit(T project, bool updateDatabase);
    }
}
