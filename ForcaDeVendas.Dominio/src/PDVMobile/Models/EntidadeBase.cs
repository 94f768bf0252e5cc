/*
 * Two base classes give entities a store token, timestamps and an upper-case GUID string, all set
 * in the constructor. They differ in the SQLite primary key: EntidadeBase uses an auto-increment
 * int id, and EntidadeBaseNew uses the GUID string.
 */
using SQLite;
using System;

namespace ForcaDeVendas.Dominio.PDVMobile.Models
{
    public class EntidadeBase
    {
        [PrimaryKey, AutoIncrement]
        public virtual int id { get; set; }

        public virtual DateTime? dataAlteracao { get; set; }

        public virtual DateTime? dataCadastro { get; set; }

        public virtual DateTime? dataSincronizacao { get; set; }

        public virtual string tokenLoja { get; set; }

        public virtual string idGuid { get; set; }

        protected EntidadeBase()
        {
            // Each new instance gets a fresh GUID and the local creation time, so a new object
            // needs no id set by hand before it is saved.
            idGuid = Guid.NewGuid().ToString().ToUpper();
            dataCadastro = DateTime.Now;
        }
    }

    public class EntidadeBaseNew
    {
        public int id { get; set; }

        [Annotations.Ignore]
        public virtual int index { get; set; }

        public virtual DateTime? dataAlteracao { get; set; }

        public virtual DateTime? dataCadastro { get; set; }

        public virtual DateTime? dataSincronizacao { get; set; }

        public virtual string tokenLoja { get; set; }

        [PrimaryKey]
        public virtual string idGuid { get; set; }

        protected EntidadeBaseNew()
        {
            idGuid = Guid.NewGuid().ToString().ToUpper();
            // A non-negative number derived from the GUID's hash. It is left out of the
            // Annotations mapping.
            index = Math.Abs(idGuid.GetHashCode());
            dataCadastro = DateTime.Now;
        }
    }
}
