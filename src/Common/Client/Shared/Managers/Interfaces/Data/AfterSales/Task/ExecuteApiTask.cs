/*
 * Asks a terminal to run one API call, given a path, an argument and a loop count, and reads back
 * a description of the API tree. Excute subscribes to ApiUpdated and sends the request through the
 * script engine or through the direct request, depending on the terminal. The result arrives later
 * in OnApiUpdated, which parses the XML into ApiInfo objects, stores the root in RootApiInfo and
 * then raises a Finished status.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Alsaren.IUS.Common.Log;
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Enum;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Task
{
    public class ExecuteApiTask:RmTask
    {
        public object Arg { get; }
        public int Loops { get; }
        public string Path { get; }
        public ApiInfo RootApiInfo { get; private set; }
        public ExecuteApiTask(TerminalDetail terminal, string path, object arg,int loops):base(terminal)
        {
            TaskType = TaskType.ExcuteApi;
            Path = path;
            Arg = arg;
            Loops = loops;
        }
        public override async Task<RmTerminalStatus> Excute()
        {
            try
            {
                var parameter = 0;
                // A null Arg is sent as int.MaxValue. Any other Arg must hold a boxed int, since
                // the unboxing cast throws otherwise and the catch below returns UnknownError.
                if (Arg == null)
                {
                    parameter = int.MaxValue;
                }
                else
                {
                    parameter = (int)Arg;
                }
                RemoteManager.ApiUpdated += OnApiUpdated;
                if (Terminal.IsValidForScriptEngineRemoteMaintain())
                {
                    // The script path passes all three values as strings, so the int argument and
                    // the loop count are formatted with ToString.
                    var parameters = new List<AdditionParameterMessage>
                    {
                       new AdditionParameterMessage("Path", "string", Path),
                       new AdditionParameterMessage("Args", "string", parameter.ToString()),
                       new AdditionParameterMessage("Loops", "string", Loops.ToString())
                    };
                    return await RemoteManager.RunScriptAsync(Terminal.Id, Terminal.MainVersion, parameters, RemoteMaintenanceType.RunExecuteApi);
                }
                else
                {
                    return await RemoteManager.SendExcuteApiRequest(Terminal.Id, Path, parameter, Loops);
                }
                   
            }
            catch (Exception e)
            {
                RemoteManager.ApiUpdated -= OnApiUpdated;
                Logger.WriteLineError($"Send run api command failed:{e}");
                return RmTerminalStatus.UnknownError;
            }
            
        }

        private void OnApiUpdated(object sender, ApiUpdateArgs e)
        {
            if (e.TerminalId != Terminal.Id)
            {
                return;
            }
            // The first update for this terminal ends the wait whether it failed or not, so later
            // updates are not handled by this task.
            RemoteManager.ApiUpdated -= OnApiUpdated;
            if (e.Failed)
            {
                TaskStatus = new TaskStatusInfo(TaskType.ExcuteApi,
                    Protocol.Infrastructures.TaskStatus.Failed, DetailType.ExcuteApiDeny);
                return;
            }
            
            ChangeApiInfo(e.ApiContent);

            TaskStatus = new TaskStatusInfo(TaskType.ExcuteApi,
                Protocol.Infrastructures.TaskStatus.Finished, DetailType.Success);

        }

        private void ChangeApiInfo(string apiConyent)
        {
            using (var sr = new StringReader(apiConyent))
            {
                var serializer = new XmlSerializer(typeof(ApiInfo));
                var apiInfo = (ApiInfo)serializer.Deserialize(sr);
                UpdateApiInfpMaps(apiInfo);
                // RootApiInfo is set only after every node's maps have been converted, and before
                // the Finished status is raised, so status listeners can read it.
                RootApiInfo = apiInfo;
            }
            
        }

        private void UpdateApiInfpMaps(ApiInfo info)
        {
            // Walks the tree depth first, converting each child's subtree before the node itself.
            if (info.Children != null&&info.Children.Any())
            {
                foreach (var apiInfo in info.Children)
                {
                    UpdateApiInfpMaps(apiInfo);
                }
            }
            info.ChangeValuesMapStringToValuesMap();
        }
      
    }
}
