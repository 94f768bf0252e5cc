/*
 * Builds the ERP database record using the connection string and connection factory from
 * Configuracoes, and keeps that same connection string in DatabasePath.
 */
using ForcaDeVendas.Dominio.Helpers;
using System;

namespace ForcaDeVendas.Dominio
{
    public class ContextPdvErp : DbRecord
    {
        public String DatabasePath { get; set; }

        public ContextPdvErp() : base(Configuracoes.ReturnConexaoString(), Configuracoes.ReturnConexaoStringOrmLiteConnectionFactory())
        {
            DatabasePath = Configuracoes.ReturnConexaoString();
            var conexao = Configuracoes.ReturnConexao();
        }

    }
}
