// Namespaces that the code imports and that hold no type of their own
namespace CommunicationThirdService.Communicate { }
namespace CommunicationThirdService.Http { }
namespace CommunicationThirdService.Service { }
namespace ThirdServiceLib.ThirdServiceServer.TestTm { }
namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateInOutInfo { }
namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateInOutPhotoInfo { }
namespace PMS.Model.ThirdService.QF { }
namespace PMS.Model.monthlyMag { }
namespace PMS.BLL.AccountLineParseRule { }
namespace PMS.BLL.PushInfo { }
namespace PMS.BLL.PushInfoManagement { }
namespace PMS.Model.Payment { }
namespace ThirdServiceLib.TCPCommunication.ServerCommunication { }
