using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace AtualizadorForm.Tests.Infra
{
    /// <summary>
    /// Runs the program's windows on one UI thread with a message loop, as the program does. A
    /// timer on that thread answers each message box (recording its text) and runs the handler
    /// registered for a dialog when it opens, so modal flows go on by themselves.
    /// </summary>
    public static class Ui
    {
        private static readonly Form marshal;
        private static readonly List<string> mensagens = new List<string>();
        private static readonly Queue<DialogResult> respostas = new Queue<DialogResult>();
        private static readonly Dictionary<Type, Action<Form>> aoAbrir = new Dictionary<Type, Action<Form>>();
        private static readonly HashSet<Form> vistos = new HashSet<Form>();

        static Ui()
        {
            var pronto = new ManualResetEventSlim();
            Form form = null;
            var thread = new Thread(() =>
            {
                form = new Form();
                _ = form.Handle;
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) => Vigiar();
                timer.Start();
                pronto.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            pronto.Wait();
            marshal = form;
        }

        /// <summary>
        /// Runs the action on the UI thread and waits for it; its exception is rethrown here.
        /// </summary>
        public static void Run(Action acao) => Run<object>(() => { acao(); return null; });

        public static T Run<T>(Func<T> funcao)
        {
            T resultado = default;
            ExceptionDispatchInfo erro = null;
            marshal.Invoke(new Action(() =>
            {
                try { resultado = funcao(); }
                catch (Exception e) { erro = ExceptionDispatchInfo.Capture(e); }
            }));
            erro?.Throw();
            return resultado;
        }

        /// <summary>
        /// Starts the action on the UI thread without waiting, for flows that open a modal dialog.
        /// </summary>
        public static void Iniciar(Action acao) => marshal.BeginInvoke(acao);

        /// <summary>
        /// Clears the recorded messages, the queued answers and the dialog handlers.
        /// </summary>
        public static void Limpar()
        {
            lock (mensagens)
            {
                mensagens.Clear();
                respostas.Clear();
                aoAbrir.Clear();
            }
        }

        /// <summary>
        /// The next message box gets this answer instead of OK (e.g. Yes to a question).
        /// </summary>
        public static void Responder(DialogResult resposta)
        {
            lock (mensagens) respostas.Enqueue(resposta);
        }

        public static void AoAbrir<T>(Action<T> acao) where T : Form
        {
            lock (mensagens) aoAbrir[typeof(T)] = f => acao((T)f);
        }

        public static List<string> Mensagens
        {
            get { lock (mensagens) return mensagens.ToList(); }
        }

        /// <summary>
        /// Waits until a message box whose text contains the given part has been answered and the
        /// flow that showed it has ended.
        /// </summary>
        public static string AguardarMensagem(string trecho, int segundos = 120)
        {
            var limite = DateTime.Now.AddSeconds(segundos);
            while (DateTime.Now < limite)
            {
                var mensagem = Mensagens.FirstOrDefault(m => m.Contains(trecho));
                if (mensagem != null)
                {
                    Ocioso();
                    return mensagem;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException($"Nenhuma mensagem com \"{trecho}\". Mensagens: {string.Join(" | ", Mensagens)}");
        }

        /// <summary>
        /// Waits until no modal dialog is open and the UI thread has run what was queued before, so a
        /// flow's last refresh can't run into the next test.
        /// </summary>
        public static void Ocioso()
        {
            var limite = DateTime.Now.AddSeconds(60);
            while (Run(() => Application.OpenForms.Cast<Form>().Any(f => f.Modal)) && DateTime.Now < limite)
            {
                Thread.Sleep(100);
            }
            Run(() => { });
        }

        public static T Campo<T>(object objeto, string nome)
            => (T)objeto.GetType().GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(objeto);

        public static object Chamar(object objeto, string metodo, params object[] argumentos)
        {
            try
            {
                return objeto.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                    .Invoke(objeto, argumentos);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static void Vigiar()
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!form.Visible || !vistos.Add(form))
                {
                    continue;
                }
                if (form.GetType().Name == "MessageBoxForm")
                {
                    var texto = (string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                    DialogResult resposta;
                    lock (mensagens)
                    {
                        mensagens.Add(texto);
                        resposta = respostas.Count > 0 ? respostas.Dequeue() : DialogResult.OK;
                    }
                    form.DialogResult = resposta;
                    continue;
                }
                Action<Form> acao;
                lock (mensagens) aoAbrir.TryGetValue(form.GetType(), out acao);
                // Run after this tick, so a handler that opens another dialog doesn't hold the timer.
                if (acao != null)
                {
                    marshal.BeginInvoke(new Action(() => acao(form)));
                }
            }
        }
    }
}
