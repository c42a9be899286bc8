using System;

namespace PelsaRel.Exceptions {

    /// <summary>
    /// Classe Exception a ser lançada quando ocorrer uma falha na validação de algum atributo
    /// </summary>
    public class ValidationException : Exception {

        /// <summary>
        /// Construtor da Validation Exception
        /// </summary>
        /// <param name="message">A mensagem a ser exibida na Exception</param>
        public ValidationException(string message) : base(message) {
        }
    }
}
