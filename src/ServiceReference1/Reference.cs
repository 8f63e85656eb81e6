/*
 * Declares the WCF service contract of the matching service and a client proxy for it. Every
 * operation takes an int hash and a project name first. The threshold and record operations report
 * failure through a bool result and an out error string, and InsertRecord also returns a string
 * array through an out parameter. Each proxy method passes its arguments unchanged to the channel
 * that ClientBase builds from the endpoint configuration, and returns what the service replies.
 */
namespace WebApplicationUsingWebService.ServiceReference1
{
    /// <summary>
    /// The parameterless client constructor looks up its endpoint in the application's
    /// configuration by this contract name, so a client endpoint has to name
    /// ServiceReference1.ISampleService.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName = "ServiceReference1.ISampleService")]
    public interface ISampleService
    {
        /// <summary>
        /// A plain OperationContract makes each operation a blocking request and reply, and out
        /// parameters come back inside the reply message.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute]
        bool Init(int hash, string projectName, bool useLog, bool reload);

        [System.ServiceModel.OperationContractAttribute]
        bool IsRunning(int hash, string projectName);

        [System.ServiceModel.OperationContractAttribute]
        bool Unload(int hash, string projectName);

        [System.ServiceModel.OperationContractAttribute]
        string[] GetMatchingFields(int hash, string projectName);

        [System.ServiceModel.OperationContractAttribute]
        string[] GetMatches(int hash, string projectName, string[] values, int records);

        [System.ServiceModel.OperationContractAttribute]
        bool ChangeThresholds(int hash, string projectName, int highLevel, int lowLevel, out string error);

        [System.ServiceModel.OperationContractAttribute]
        bool InsertRecord(int hash, string projectName, string[] fields, string[] values, out string[] result, out string error);

        [System.ServiceModel.OperationContractAttribute]
        bool UpdateRecord(int hash, string projectName, string[] values, string id, out string error);

        [System.ServiceModel.OperationContractAttribute]
        bool DeleteRecord(int hash, string projectName, string id, out string error);
    }

    public partial class SampleServiceClient : System.ServiceModel.ClientBase<ISampleService>, ISampleService
    {
        /// <summary>
        /// No address or binding is given here, so both come from configuration, and a missing or
        /// ambiguous endpoint for the contract fails when the client is constructed.
        /// </summary>
        public SampleServiceClient()
        {
        }

        public bool Init(int hash, string projectName, bool useLog, bool reload)
        {
            // Channel is created and opened on first use. Transport errors and service faults
            // surface here as exceptions, and a client whose channel has faulted cannot be reused
            // and must be replaced.
            return base.Channel.Init(hash, projectName, useLog, reload);
        }

        public bool IsRunning(int hash, string projectName)
        {
            return base.Channel.IsRunning(hash, projectName);
        }

        public bool Unload(int hash, string projectName)
        {
            return base.Channel.Unload(hash, projectName);
        }

        public string[] GetMatchingFields(int hash, string projectName)
        {
            return base.Channel.GetMatchingFields(hash, projectName);
        }

        public string[] GetMatches(int hash, string projectName, string[] values, int records)
        {
            return base.Channel.GetMatches(hash, projectName, values, records);
        }

        public bool ChangeThresholds(int hash, string projectName, int highLevel, int lowLevel, out string error)
        {
            return base.Channel.ChangeThresholds(hash, projectName, highLevel, lowLevel, out error);
        }

        public bool InsertRecord(int hash, string projectName, string[] fields, string[] values, out string[] result, out string error)
        {
            return base.Channel.InsertRecord(hash, projectName, fields, values, out result, out error);
        }

        public bool UpdateRecord(int hash, string projectName, string[] values, string id, out string error)
        {
            return base.Channel.UpdateRecord(hash, projectName, values, id, out error);
        }

        public bool DeleteRecord(int hash, string projectName, string id, out string error)
        {
            return base.Channel.DeleteRecord(hash, projectName, id, out error);
        }
    }
}
