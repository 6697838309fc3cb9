# Stand-in for the log report server, reached as the program's HTTP proxy: appends the JSON body of
# each POST to /api/LogReport to FILE and answers 200. Usage: python3 stubs/logreport.py PORT FILE
import http.server, sys

class Handler(http.server.BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers['Content-Length']))
        if self.path.endswith('/api/LogReport'):
            with open(sys.argv[2], 'ab') as f:
                f.write(body)
        self.send_response(200)
        self.end_headers()

http.server.HTTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()
