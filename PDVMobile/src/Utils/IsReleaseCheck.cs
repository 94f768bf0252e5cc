// Names the environment folder of the S3 keys (banco/{env}/..., backup/{env}/..., ntsmedia/{env}/...):
// "debug" in homologação mode (Configuracoes.modoHomologacao, which BackupPdvErpDbTask loads from
// the preference just before asking), otherwise "release".
using ForcaDeVendas.Dominio.Helpers;

namespace PDVMobile.Utils
{
    public class IsReleaseCheck
    {
        public string PathFolder => Configuracoes.modoHomologacao ? "debug" : "release";
    }
}
