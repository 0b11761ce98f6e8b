/*
 * Handles a POST text search: it checks the permit, authorizes the request and turns its libraries
 * into a string, then runs the search. The result and alert come back as JSON.
 */
using OBRALIO.Common;
using OBRALIO.Common.Models;

using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using UMKBRequests.Models.API.Semantic;

namespace OBRALIO.Controllers.InterviewerControllers
{
    [ApiController]
    [Route("[controller]")]
    public class Search
    {
        /// <summary>
        /// Поиск
        /// </summary>
        [HttpPost]
        [EnableCors]
        public string SearchRequest(SearchRequest container)
        {
            var answer = new SearchResult();
            try
            {
                if (container.Permit == null)
                    answer.SetAlert(HttpStatusCode.Unauthorized, false, "Permit don't sended in request!");
                else if (UMKBWorker.TryAuth(container, "0") && container.TryGetLibsString(out string libs))
                {
                    answer.result = UMKBWorker.Search(container.Text, container.Levels, libs, out Alert alert);
                    // The alert from the search replaces the default, so search failures reach the
                    // caller.
                    answer.Alert = alert;
                }
                else answer.Alert = container.Alert;
            }
            catch (Exception ex)
            {
                // Exceptions are reported as InternalServerError with the message.
                answer.SetAlert(HttpStatusCode.InternalServerError, false, ex.Message);
            }

            return JsonConvert.SerializeObject(answer);
        }
        

    }
}
