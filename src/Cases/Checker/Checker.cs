/*
 * Registers the interviewer services and exposes a POST endpoint that feeds a user's answers to an
 * interviewer and returns the resulting units and trigger id as JSON. The request is checked for a
 * permit and authorized before the interviewer is touched. Every outcome, including failures, is
 * reported through the Alert in the serialized body.
 */
using OBRALIO.Common;
using OBRALIO.Common.Models;
using OBRALIO.Common.Services;
using OBRALIO.InterviewerEngine;
using OBRALIO.InterviewerEngine.Interviewer;
using OBRALIO.InterviewerEngine.Models.Input.Semantic;
using OBRALIO.InterviewerEngine.ProbabilityCalculator;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using System;
using System.Net;
using UMKBRequests;

namespace OBRALIO.Cases.Checker
{
    public static class Checker
    {
        public static void ConfigureServices(IServiceCollection services)
        {
            // Singletons: one key provider and one set of factories are shared by all requests.
            services.AddSingleton<IKeyProvider, KeyProvider>();
            services.AddSingleton<OBRALIO.InterviewerEngine.Interviewer.Factory>(); //фабрика
            services.AddSingleton<OBRALIO.InterviewerEngine.Interfaces.IProbabilityCalculatorFactory, OBRALIO.InterviewerEngine.ProbabilityCalculator.Factory>();
            // Transient registrations give each resolution a new state and wrapper, so each
            // controller instance works on its own interviewer.
            services.AddTransient<OBRALIO.InterviewerEngine.InterviewerState>();
            services.AddTransient<InterviewerWrapper>();

        }
    }

    [ApiController]
    [Route("[controller]")]
    public class InterviewerController
    {
        private readonly InterviewerWrapper checker;
        public InterviewerController(InterviewerWrapper checker)
        {
            this.checker = checker;
        }

        [HttpPost]
        [EnableCors]
        public virtual string CheckerAnswer(CheckerInput container)
        {
            var answer = new CheckerOutput();

            try
            {
                // Without a permit the request is rejected with Unauthorized and authorization is
                // never attempted.
                if (container.Permit == null)
                    answer.SetAlert(HttpStatusCode.Unauthorized, false, "Permit don't sended in request!");
                else if (UMKBWorker.TryAuth(container, "0"))
                {
                    // Init must run before SetAnsvers, since it loads the interviewer for the id
                    // combined from Lib and Id.
                    checker.Init(IdParser.GetNewBigId(container.Lib, container.Id));
                    (answer.Units, answer.TriggerId) = checker.SetAnsvers(container.Answers, container.Dialog, container.Lang ?? "ru");
                    answer.Alert.Ok();
                }
                else answer.Alert = container.Alert;
            }
            catch (Exception ex)
            {
                // Any exception becomes an InternalServerError alert carrying only the exception
                // message.
                answer.SetAlert(HttpStatusCode.InternalServerError, false, ex.Message);
            }

            return JsonConvert.SerializeObject(answer);
        }
    }
}
