using System;
using System.CodeDom.Compiler;
using System.ServiceModel;

using DALVELIA.iCart.Contracts.DTO;



[GeneratedCode("System.ServiceModel", "3.0.0.0")]
[ServiceContract(Namespace = "http://DALVELIA.iCart.WebServices", ConfigurationName = "ICartStatusService")]
public interface ICartStatusService
{
    [OperationContract(Action = "http://DALVELIA.iCart.WebServices/ICartStatusService/UpdateCartStatus", ReplyAction = "http://DALVELIA.iCart.WebServices/ICartStatusService/UpdateCartStatusResponse")]
    CartStatusResult UpdateCartStatus(CartStatus cartStatus);

    [OperationContract(Action = "http://DALVELIA.iCart.WebServices/ICartStatusService/UpdateBatteryGUIData", ReplyAction = "http://DALVELIA.iCart.WebServices/ICartStatusService/UpdateBatteryGUIDataResponse")]
    CartStatusResult UpdateBatteryGUIData(BatteryGUIData batteryGUIData);

    [OperationContract(Action = "http://DALVELIA.iCart.WebServices/ICartStatusService/UpdateBatteryEventData", ReplyAction = "http://DALVELIA.iCart.WebServices/ICartStatusService/UpdateBatteryEventDataResponse")]
    CartStatusResult UpdateBatteryEventData(BatteryEventData batteryEventData);

    [OperationContract(Action = "http://DALVELIA.iCart.WebServices/ICartStatusService/TestService", ReplyAction = "http://DALVELIA.iCart.WebServices/ICartStatusService/TestServiceResponse")]
    CartStatusResult TestService();

}
