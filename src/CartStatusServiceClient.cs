using System.CodeDom.Compiler;
using System.ServiceModel;

using DALVELIA.iCart.Contracts.DTO;



[GeneratedCode("System.ServiceModel", "3.0.0.0")]
public partial class CartStatusServiceClient : ClientBase<ICartStatusService>, ICartStatusService
{
    public CartStatusServiceClient(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
    {
    }

    public CartStatusResult UpdateCartStatus(CartStatus cartStatus)
    {
        return base.Channel.UpdateCartStatus(cartStatus);
    }

    public CartStatusResult UpdateBatteryGUIData(BatteryGUIData batteryGUIData)
    {
        return base.Channel.UpdateBatteryGUIData(batteryGUIData);
    }

    public CartStatusResult UpdateBatteryEventData(BatteryEventData batteryEventData)
    {
        return base.Channel.UpdateBatteryEventData(batteryEventData);
    }

    public CartStatusResult TestService()
    {
        return base.Channel.TestService();
    }
}
