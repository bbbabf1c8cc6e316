using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace KactusDiscovery
{
    /// <summary>
    /// Builds the WCF client channel to the application server at net.tcp://{valueA}/{valueB}:
    /// valueA is the server's host[:port], valueB the service's name there.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(String valueA, String valueB)
        {
            ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
                new EndpointAddress("net.tcp://" + valueA + "/" + valueB));
            KnownTypesBehavior.AddTo(factory.Endpoint.Contract);
            Channel = factory.CreateChannel();
        }
    }

    /// <summary>
    /// Hands each operation's known types (the contract's ServiceKnownType attributes) to the
    /// serializers of its messages. The .NET Framework does so by itself; Mono leaves them out for
    /// synchronous operations, so an object[] inside an object parameter or result fails there.
    /// </summary>
    public class KnownTypesBehavior : DataContractSerializerOperationBehavior
    {
        private readonly OperationDescription operation;

        private KnownTypesBehavior(OperationDescription operation) : base(operation)
        {
            this.operation = operation;
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            return base.CreateSerializer(type, name, ns, operation.KnownTypes);
        }

        public static void AddTo(ContractDescription contract)
        {
            foreach (OperationDescription operation in contract.Operations)
            {
                operation.Behaviors.Add(new KnownTypesBehavior(operation));
            }
        }
    }
}
