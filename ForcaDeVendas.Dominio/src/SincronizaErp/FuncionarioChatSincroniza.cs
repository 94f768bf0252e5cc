/*
 * Handles one employee chat message, captured at construction, either through the cloud API or by
 * mapping it to the ERP model. salva picks the path from modeloEnvioWebOrDbErp, and an ERP context
 * is created only for the ERP path. On the web path the message is posted, the API id is copied
 * into the message, and the API's returned copy is stored in the local database. Both paths return
 * the same message object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ForcaDeVendas.Dominio.Helpers;
using ForcaDeVendas.Dominio.PDVErp.Models;
using ForcaDeVendas.Dominio.PDVMobile.Models;
using Newtonsoft.Json;
using RestSharp;

namespace ForcaDeVendas.Dominio.SincronizaErp
{
    public class FuncionarioChatSincroniza
    {
        ContextPdvErp context;
        private readonly bool modeloEnvioWebOrDbErp;//True  - Send Api Web, False  DBErp
        private DbRecord dbRecord;

        public GrupoEmpresa grupoEmpresa;

        private readonly FuncionarioChat obj;

        public FuncionarioChatSincroniza(GrupoEmpresa grupoEmpresa, FuncionarioChat obj, bool modeloEnvioWebOrDbErp)
        {
            this.grupoEmpresa = grupoEmpresa;
            this.obj = obj;
            this.modeloEnvioWebOrDbErp = modeloEnvioWebOrDbErp;
        }

        public FuncionarioChat salva()
        {
            if (modeloEnvioWebOrDbErp)
            {
                return enviarWebApi();
            }
            else
            {
                // The ERP context is opened only when the ERP path is chosen, so the web path
                // never connects to the ERP database.
                context = new ContextPdvErp();
                return enviarDbErp();
            }
        }

        private FuncionarioChat enviarWebApi()
        {
            try
            {
                try
                {
                    Console.WriteLine("Json: Pedido: " + JsonConvert.SerializeObject(obj));
                    CloudApiData cloudApiData = new Helpers.CloudApiData();
                    cloudApiData.tokenGrupo = this.grupoEmpresa.token;

                    List<FuncionarioChat> adicional = new List<FuncionarioChat>();
                    adicional.Add(obj);


                    // The message is posted as a one-item list, and the response is read back as a
                    // list of messages.
                    var returnPostJson = cloudApiData.RetornaCloudApiFind<List<FuncionarioChat>>(
                        adicional, CloudApiData.ROTA_FORCA_VENDA, "api/funcionarioChat", Method.POST);

                    Console.WriteLine("Json: Pedido: " + JsonConvert.SerializeObject(returnPostJson.First()));

                    // The local database gets the item the API returned, not obj. Only the API id
                    // is copied back into obj.
                    obj.idApi = returnPostJson.First().id;
                    EnviarDbMobile(returnPostJson.First());
                }
                catch (Exception e)
                {
                    // Failures in the post or the local insert are logged and swallowed, so obj
                    // comes back without idApi and the caller cannot tell that the send failed.
                    Console.WriteLine(e.Message);
                }
                return obj;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void EnviarDbMobile(FuncionarioChat dataSet)
        {
            try
            {

                using (var funcionarioChatDao = new PDVMobile.Dao.FuncionarioChatDao())
                {
                    // Waiting for the insert makes its exception surface in enviarWebApi, where it
                    // is logged.
                    funcionarioChatDao.InsertAsync(dataSet).GetAwaiter().GetResult();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private FuncionarioChat enviarDbErp()
        {
            try
            {

                // Copies the message field by field into the ERP model, including the existing id
                // and codigo.
                FUNCIONARIO_CHAT funcionario = new FUNCIONARIO_CHAT
                {
                    CODIGO_FUNCIONARIO_DE = obj.codigoFuncionarioDe,
                    CODIGO_FUNCIONARIO_PARA = obj.codigoFuncionarioPara,
                    CODIGO_FUNCIONARIO_CHAT = obj.codigoFuncionarioChat,
                    DEVISE = obj.devise,
                    ID = obj.id,
                    ATIVO = obj.ativo,
                    CODLOJA = obj.codigoLoja,
                    BODY = obj.body,
                    DATA_CAD = obj.dataCadastro,
                    CODIGO = obj.codigo
                };

                // codigo is read back from the mapped object, so it keeps the value the message
                // already had.
                obj.codigo = Convert.ToInt32(funcionario.CODIGO);

                return obj;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw e;
            }
        }
    }
}
