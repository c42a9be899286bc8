/*
 * Database connection settings whose server, name, user and password are held encrypted. ToShow
 * yields a decrypted copy, and ConnectionString is built from that copy.
 */
using PelsaRel.Enums;
using PelsaRel.Functions;
using PelsaRel.Models;
using System.Collections.Generic;

namespace PelsaRel.Models
{
    public class DataBase
    {
        protected DataBase()
        {

        }
        public DataBase(string id)
        {
            this.Id = id;
            Unidades = new List<int>();
        }
        /// <summary>
        /// These constructors encrypt the credentials they are given; a null unidades leaves an
        /// empty list.
        /// </summary>
        public DataBase(string server, string name, string user, string password, IEnumerable<int> unidades)
        {
            Server = Encryption.Crypt(server);
            Name = Encryption.Crypt(name);
            User = Encryption.Crypt(user);
            Password = Encryption.Crypt(password);
            Unidades = new List<int>();
            if (unidades != null)
            {
                Unidades.AddRange(unidades);
            }
        }
        public DataBase(string id, string server, string name, string user, string password, IEnumerable<int> unidades)
        {
            this.Id = id;
            Server = Encryption.Crypt(server);
            Name = Encryption.Crypt(name);
            User = Encryption.Crypt(user);
            Password = Encryption.Crypt(password);
            Unidades = new List<int>();
            if (unidades != null)
            {
                Unidades.AddRange(unidades);
            }
        }
        public string Id { get; set; }
        public string Server { get; set; }
        public string Name { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public List<int> Unidades { get; set; }
        public bool Status { get; set; }
        public BackupSettings BackupSettings { get; set; } = new BackupSettings();

        /// <summary>
        /// Each placeholder calls ToShow again, so every field is decrypted on each read.
        /// </summary>
        public string ConnectionString { get => $"Data Source={ToShow().Server};Initial Catalog={ToShow().Name};Integrated Security=False;User ID ={ToShow().User};Password={ToShow().Password}"; }

        /// <summary>
        /// The copy shares this object's Unidades list, while Status and BackupSettings start at
        /// their defaults.
        /// </summary>
        public DataBase ToShow()
        {
            return new DataBase
            {
                Id = Id,
                Unidades = Unidades,
                Server = Encryption.Decrypt(Server),
                Name = Encryption.Decrypt(Name),
                User = Encryption.Decrypt(User),
                Password = Encryption.Decrypt(Password)
            };
        }
        /// <summary>
        /// The setters store the value as given, with no encryption, so they must receive
        /// already-encrypted text or ToShow will decrypt plain text.
        /// </summary>
        public DataBase SetServer(string value)
        {
            Server = value;
            return this;
        }

        public DataBase SetName(string value)
        {
            this.Name = value;
            return this;
        }

        public DataBase SetUser(string value)
        {
            this.User = value;
            return this;
        }

        public DataBase SetPassword(string value)
        {
            this.Password = value;
            return this;
        }

        /// <summary>
        /// Appends to the current list rather than replacing it.
        /// </summary>
        public DataBase SetUnidades(IEnumerable<int> collection)
        {
            Unidades.AddRange(collection);
            return this;
        }

        public DataBase SetBackupSettings(BackupSettings value)
        {
            this.BackupSettings = value;
            return this;
        }
        public DataBase SetStatus(bool value)
        {
            Status = value;
            return this;
        }
    }
}
